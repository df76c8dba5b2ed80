/*
 * UI layers ordered by value, from PoolContainer at -10 to SplashOverlay at 200.
 */
namespace ClientFramework.UI
{
    public enum UILayer
    {
        PoolContainer = -10,
        SceneUI = -5,
        Default = 0,

        Screens = 11,

        ModalWindows = 100,

        SplashOverlay = 200
    }
}
