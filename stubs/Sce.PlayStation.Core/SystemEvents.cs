// Stand-in for the handheld's SDK (Sce.PlayStation.Core): CheckEvents delivers the window's
// events (keys, mouse, focus, close) to the game through the host.
using PixelEngine;

namespace Sce.PlayStation.Core.Environment
{
    public static class SystemEvents
    {
        public static void CheckEvents()
        {
            PSMHost.CheckEvents();
        }
    }
}
