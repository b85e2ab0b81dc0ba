/// <summary>
/// Request body for a purchase check: BaseProtocol's version, validity and tick, plus the store
/// purchase details and a numeric Result.
/// </summary>
public class pIAP : BaseProtocol {
    public string Package;              // 앱 패키지
    public string SubscriptionID;       // 상품 ID
    public string PurchaseToken;        // 구매 토큰
    public long PurchaseTimeMillis;     // 구매 일시(1970년 1월 1일 00:00:00.000 이후 지난 시간(밀리초))
    public int ConsumptionState;        // 소비 상태 (0: 소비되지 않음, 1: 소비)
    public int PurchaseState;           // 구매 상태 (0: 정상, 1: 취소)
    public int Result;                  // 반환결과
}
