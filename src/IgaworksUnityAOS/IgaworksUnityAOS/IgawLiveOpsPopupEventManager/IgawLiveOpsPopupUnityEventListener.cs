/*
 * Declares a contract of two parameterless void callbacks that an implementer must provide, one
 * for each kind of popup click.
 */
namespace IgaworksUnityAOS.IgaworksUnityAOS.IgawLiveOpsPopupEventManager
{
	interface IgawLiveOpsPopupUnityEventListener
	{
        void onPopupClick();

        void onCancelPopupBtnClick();
	}
}
