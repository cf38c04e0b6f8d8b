// Stand-in for Unity's Application: Quit asks the host to end its loop (Host.QuitRequested).
namespace UnityEngine
{
    public static class Application
    {
        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }
}
