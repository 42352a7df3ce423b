// Stand-in for Awesome.Iiko.ViewSession, which no registry serves: a view (UI) session has nothing to
// show here, so this one only records whether a session is open.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static bool IsOpen { get; private set; }

        public static void Initialize() => IsOpen = true;

        public static void Shutdown() => IsOpen = false;
    }
}
