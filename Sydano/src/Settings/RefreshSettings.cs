/*
 * Static refresh settings, volatile so any thread sees the latest write.
 */
namespace Settings
{
    class RefreshSettings
    {
        public static volatile bool ForceRefresh = false;
        public static volatile int RefreshIntervalMs = 500;
    }
}
