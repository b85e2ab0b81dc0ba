/*
 * Connects the game's shop to a Java in-app-purchase adapter on Android and turns the adapter's
 * JSON callbacks into granted purchases. Awake publishes the singleton. Start then creates the
 * adapter, fills the table that maps game keys to products and asks at once for the purchase
 * history of the permanent items. A purchase runs RequestPayment, then PaymentResponse forwards
 * the transaction id and receipt to verifyReceipt, and ReceiptVerificationResponse grants each
 * verified product through InAppPurchaseManager. History results reach CommandResponse, which maps
 * store pids back to game keys and restores purchasable items; every error callback only logs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace SoldeFen {
    public class OneStoreIAP : MonoBehaviour {
        /// <summary>
        /// Pairs the store's product id with the display name sent in payment requests.
        /// </summary>
        public class ProductMeta {
            public string pid;
            public string name;

            public ProductMeta(string pid, string name) {
                this.pid = pid;
                this.name = name;
            }
        }

        //---------------------------------------------------------------------
        // Private Properties
        //---------------------------------------------------------------------
        private Dictionary<string, ProductMeta> items = new Dictionary<string, ProductMeta>();
        /// <summary>
        /// Handles into the Java side, created in Start and disposed in OnDestroy;
        /// iapRequestAdapter stays null when no current activity is found.
        /// </summary>
        private AndroidJavaClass unityPlayerClass = null;
        private AndroidJavaObject currentActivity = null;
        private AndroidJavaObject iapRequestAdapter = null;

        //---------------------------------------------------------------------
        // Constant
        //---------------------------------------------------------------------
        private readonly string appID = "ONESTORE_APP_ID";         // 원스토어 앱 아이디
        /// <summary>
        /// Passed to the adapter's constructor as its last argument.
        /// </summary>
        private readonly bool debug = false;

        //---------------------------------------------------------------------
        // Singleton
        //---------------------------------------------------------------------
        public static OneStoreIAP Instance {
            get;
            private set;
        }

        //===============================================================================
        //                              PUBLIC FUNCTIONS
        //===============================================================================
        private void Awake() {
            // Set in Awake so other components can reach the instance before any Start runs; a
            // second instance would replace the first.
            Instance = this;
        }

        private void Start() {
            this.unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            this.currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            if( this.currentActivity != null ) {
                // The constructor arguments are the string "OneStoreIAP", the activity and the
                // debug flag, in that order.
                this.iapRequestAdapter = new AndroidJavaObject("com.onestore.iap.unity.RequestAdapter", "OneStoreIAP", currentActivity, debug);
            }

            // productId : product meta
            items = new Dictionary<string, ProductMeta>{
                { "intothelove_bikini04", new ProductMeta("0910100409", "비키니 04")},
                { "intothelove_coin_200", new ProductMeta("0910100410", "코인 2,000개")},
                { "intothelove_coin_2640", new ProductMeta("0910100404", "[이벤트] 코인 26,400개")},
                { "intothelove_coin_15600", new ProductMeta("0910100405", "코인 156,000개")},
                { "intothelove_gem_199", new ProductMeta("0910100406", "다이아몬드 199개")},
                { "intothelove_gem_999", new ProductMeta("0910100407", "다이아몬드 999개")},
                { "intothelove_bikini25", new ProductMeta("0910100408", "비키니 25")},
                { "intothelove_coin_1999", new ProductMeta("0910100399", "[이벤트] 코인 19,990개 + 다이아몬드 199개")},
                { "intothelove_bikini09", new ProductMeta("0910100400", "비키니 09")},
                { "intothelove_bikini28", new ProductMeta("0910100401", "비키니 28")},
                { "intothelove_bikini27", new ProductMeta("0910100402", "비키니 27")},
                { "intothelove_bikini26", new ProductMeta("0910100403", "비키니 26")},
                { "intothelove_coin_550", new ProductMeta("0910100394", "코인 5,500개")},
                { "intothelove_coin_1320", new ProductMeta("0910100395", "코인 13,200개")},
                { "intothelove_bikini17", new ProductMeta("0910100396", "비키니 17")},
                { "intothelove_bikini00", new ProductMeta("0910100397", "비키니 00")},
                { "intothelove_bikini29", new ProductMeta("0910100398", "비키니 29")},
                { "intothelove_bikini05", new ProductMeta("0910100389", "비키니 05")},
                { "intothelove_bikini01", new ProductMeta("0910100390", "비키니 01")},
                { "intothelove_bikini06", new ProductMeta("0910100391", "비키니 06")},
                { "intothelove_bikini15", new ProductMeta("0910100392", "비키니 15")},
                { "intothelove_bikini02", new ProductMeta("0910100393", "비키니 02")},
                { "intothelove_coin_200_gem_1", new ProductMeta("0910100385", "[이벤트] 코인 2,000개 + 다이아 1개 + 랜덤 비키니 1개")},
                { "intothelove_bikini16", new ProductMeta("0910100386", "비키니 16")},
                { "intothelove_bikini10", new ProductMeta("0910100387", "비키니 10")},
                { "intothelove_bikini18", new ProductMeta("0910100388", "비키니 18")},
                { "intothelove_bikini23", new ProductMeta("0910100380", "비키니 23")},
                { "intothelove_coin_3450", new ProductMeta("0910100381", "코인 34,500개")},
                { "intothelove_bikini14", new ProductMeta("0910100382", "비키니 14")},
                { "intothelove_bikini22", new ProductMeta("0910100383", "비키니 22")},
                { "intothelove_bikini20", new ProductMeta("0910100384", "비키니 20")},
                { "intothelove_bikini12", new ProductMeta("0910100375", "비키니 12")},
                { "intothelove_bikini_gem_99", new ProductMeta("0910100376", "[이벤트] 전체 비키니 장착 + 다이아몬드 99개")},
                { "intothelove_bikini08", new ProductMeta("0910100377", "비키니 08")},
                { "intothelove_bikini03", new ProductMeta("0910100378", "비키니 03")},
                { "intothelove_bikini21", new ProductMeta("0910100379", "비키니 21")},
                { "intothelove_bikini07", new ProductMeta("0910100370", "비키니 07")},
                { "intothelove_bikini19", new ProductMeta("0910100371", "비키니 19")},
                { "intothelove_bikini24", new ProductMeta("0910100372", "비키니 24")},
                { "intothelove_bikini", new ProductMeta("0910100373", "전체 비키니")},
                { "intothelove_bikini11", new ProductMeta("0910100374", "비키니 11")},
                { "intothelove_bikini13", new ProductMeta("0910100367", "비키니 13")},
                { "intothelove_coin_999", new ProductMeta("0910100368", "[이벤트] 코인 9,990개 + 다이아몬드 99개")},
                { "intothelove_coin_7200", new ProductMeta("0910100369", "코인 72,000개")},
            };

            // Every key that contains "bikini" counts as a permanent item, including the full-set
            // and event keys. For example, "intothelove_bikini04" adds pid 0910100409, while
            // "intothelove_coin_200" adds nothing. The history query asks about the resulting pid
            // array.
            List<string> t = new List<string>();
            foreach(KeyValuePair<string, ProductMeta> e in items) {
                if ( e.Key.Contains( "bikini" ) ) {
                    t.Add( e.Value.pid );
                }
            }
            this.permanentItems = t.ToArray();

            // Must follow the array build above, because RequestPurchaseHistory sends
            // permanentItems to the adapter.
            this.RequestPurchaseHistory();
        }

        /// <summary>
        /// Releases the three Java references; each is checked first because any of them may not
        /// have been created.
        /// </summary>
        private void OnDestroy() {
            if( this.unityPlayerClass != null ) {
                this.unityPlayerClass.Dispose();
            }
            if( this.currentActivity != null ) {
                this.currentActivity.Dispose();
            }
            if( this.iapRequestAdapter != null ) {
                this.iapRequestAdapter.Dispose();
            }
        }

        /// <summary>
        /// Does nothing when the adapter was never created.
        /// </summary>
        public void Exit() {
            if( this.iapRequestAdapter != null ) {
                Debug.Log("Exit called!!!");
                this.iapRequestAdapter.Call("exit");
            }
        }

        //-------------------------------------------
        // 비승인 소멸성 보상형 상품 구매 내역 조회
        //-------------------------------------------
        private string[] permanentItems;
        /// <summary>
        /// Nothing is returned here; the answer comes back later through the callback methods
        /// below.
        /// </summary>
        public void RequestPurchaseHistory() {
            this.iapRequestAdapter.Call("requestPurchaseHistory", false, this.appID, this.permanentItems);
        }

        //-------------------------------------------
        // 상품 상세 정보 조회
        //-------------------------------------------
        public void RequestProductInfo() {
            // Unlike the other queries, this one passes no pid list.
            this.iapRequestAdapter.Call("requestProductInfo", false, this.appID);
        }

        //-------------------------------------------
        // 구매 가능한 상품의 버전 조회
        //-------------------------------------------
        public void RequestCheckPurchasability(string productId) {
            // Unknown game keys are ignored silently; a known key is turned into its single store
            // pid, sent as a one-element array.
            if(items.ContainsKey(productId)) {
                string[] pids = new string[]{items[productId].pid};
                this.iapRequestAdapter.Call("requestCheckPurchasability", false, this.appID, pids );
            }
        }

        //-------------------------------------------
        // 상품 포인트 감감(승인정보 삭제)
        //-------------------------------------------
        public void RequestSubtractPoints(string productId) {
            if(items.ContainsKey(productId)) {
                // 승인관련 속성을 삭제하기 위한 API를 호출하는 경우 서버에 Response 를 전달하는 기능이 제공되지 않으므로 플러그인 무방함
                string[] pids = new string[]{items[productId].pid};
                // The operation name string selects the property change; RequestCancelSubscription
                // sends the same call with a different name.
                this.iapRequestAdapter.Call("requestChangeProductProperties", false, "subtract_points", this.appID, pids);
            }
        }

        //-------------------------------------------
        // 소멸성 정기 상품 정기 결제 중단  
        //-------------------------------------------
        public void RequestCancelSubscription(string productId) {
            if(items.ContainsKey(productId)) {
                // 소멸성 정기 상품 정기 결제 중단 처리를 위한 API를 호출하는 경우 서버에 Response 를 전달하는 기능이 제공되지 않으므로 플러그인 무방함
                string[] pids = new string[]{items[productId].pid};
                // Same call as RequestSubtractPoints but with the cancel name; both check the key
                // first and send a one-element pid array.
                this.iapRequestAdapter.Call("requestChangeProductProperties", false, "cancel_subscription", this.appID, pids);
            }
        }

        // 결제 가능 버전 및 기구매 상품 정보 조회 응답 데이터를 수신하는 콜백 함수
        public void CommandResponse(string response) {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] CommandResponse >>> " + response);
            Debug.Log("--------------------------------------------------------");
            var res = JsonUtility.FromJson<IapResponse.Response>(response);
            // ToString here is the Response version defined beside these types, which gives the
            // labelled multi-line dump.
            Debug.Log(">>> " + res.ToString());
            Debug.Log("--------------------------------------------------------");

            // Walks every product in the history result; each one whose status code is PH00 is
            // restored through ProcessPurchase with false as its second argument.
            for(int i=0; i<res.result.product.Count; i++) {
                var p = res.result.product[i];
                if(p.status.code.Equals("PH00")){
                    // 구매 가능 상태
                    string productID = string.Empty;
                    // This pid belongs to the "intothelove_bikini_gem_99" entry, but it is
                    // restored as the plain full-set key "intothelove_bikini" instead.
                    if (p.id.Equals("0910100376")) {
                        productID = "intothelove_bikini";
                    }else {
                        // Other pids are found by a linear reverse lookup over the table; the
                        // first key whose pid matches wins.
                        foreach(KeyValuePair<string, ProductMeta> e in items) {
                            if(e.Value.pid.Equals(p.id)) {
                                productID = e.Key;
                                break;
                            }
                        }
                    }

                    // A pid missing from the table leaves productID empty, and that product is
                    // skipped.
                    if ( productID.Length > 0 ) {
                        InAppPurchaseManager.Instance.ProcessPurchase(productID, false, null);
                    }
                }
            }
        }

        // 결제 가능 버전 및 기구매 상품 정보 조회 오류 응답 데이터를 수신하는 콜백 함수
        public void CommandError(string message ) {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] CommandError >>> " + message);
            Debug.Log("--------------------------------------------------------");
            // Parsed only to log a formatted copy; no state changes on error.
            var res = JsonUtility.FromJson<IapError.Error>(message);
            Debug.Log(">>> " + res.ToString());
            Debug.Log("--------------------------------------------------------");
        }

        public void RequestPayment(string productId) {
            // A key not in the table starts no payment.
            if(items.ContainsKey(productId)) {
                // The fourth argument joins the user's unique id and the current time with an
                // underscore, so "u1" and 1700 give "u1_1700" and repeat payments by one user get
                // different values. The game key is passed last.
                this.iapRequestAdapter.Call("requestPayment", this.appID, items[productId].pid, items[productId].name, UserDataManager.GetUniqueID() + "_" + TimeManager.CurrentTime.ToString(), productId);
            }
        }

        public void VerifyReceipt() {
        }

        // 결제 요청에 따른 응답 성공 데이터를 수신하는 콜백 함수
        public void PaymentResponse(string response) {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] PaymentResponse >>> " + response);
            Debug.Log("--------------------------------------------------------");
            var res = JsonUtility.FromJson<IapResponse.Response>(response);
            Debug.Log(">>> " + res.ToString());
            Debug.Log("--------------------------------------------------------");

            // Passes the transaction id and receipt from the payment result straight to the
            // adapter's verification. Its outcome arrives in ReceiptVerificationResponse or
            // ReceiptVerificationError; the item is not granted here.
            this.iapRequestAdapter.Call( "verifyReceipt", this.appID, res.result.txid, res.result.receipt );
        }

        // 결제 요청에 따른 식별자 및 결제 결과 코드 등 상세 정보를 수신하는 콜백 함수
        public void PaymentError(string message ) {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] PaymentError >>> " + message);
            Debug.Log("--------------------------------------------------------");
            // Payment failures are only logged; nothing is granted or retried.
            var res = JsonUtility.FromJson<IapError.Error>(message);
            Debug.Log(">>> " + res.ToString());
            Debug.Log("--------------------------------------------------------");
        }

        // 결제 확인 응답 데이터를 수신하는 콜백 함수
        public void ReceiptVerificationResponse(string result) {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] ReceiptVerificationResponse >>> " + result);
            Debug.Log("--------------------------------------------------------");
            // The payload is parsed into IapVerifyReceipt.VerifyReceipt, a different shape from
            // the payment response.
            var res = JsonUtility.FromJson<IapVerifyReceipt.VerifyReceipt>(result);
            Debug.Log(">>> " + res.ToString());
            Debug.Log("--------------------------------------------------------");

            // Each verified product is granted with bp_info as the key and true as the second
            // argument. It is then logged to analytics as a single-quantity sale with its tid,
            // name, product id, store label and charge amount.
            for(int i=0; i<res.product.Count; i++) {
                var p = res.product[i];
                // 결제 성공 처리
                InAppPurchaseManager.Instance.ProcessPurchase(p.bp_info, true, null);
                // GA Sales
                GoogleAnalyticsV4.instance.LogItem(p.tid, p.detail_pname, p.product_id, "OneStore", p.charge_amount, 1);
            }
        }

        // 결제 확인 응답 데이터를 수신하는 콜백 함수
        public void ReceiptVerificationError(string message) {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] ReceiptVerificationError >>> " + message);
            Debug.Log("--------------------------------------------------------");
            // Verification failures are only logged, so a purchase that was paid but not verified
            // is not granted here.
            var res = JsonUtility.FromJson<IapError.Error>(message);
            Debug.Log(">>> " + res.ToString());
            Debug.Log("--------------------------------------------------------");
        }
    }
}
