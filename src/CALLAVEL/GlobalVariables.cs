/*
 * Static flags shared across the app; IS_DEMO starts false, and the others default to false.
 */
namespace CALLAVEL
{
    public static class GlobalVariables
    {
        public static bool IS_DEMO = false;

        public static bool IS_ON_TUTORIAL;

        public static bool HAS_FINISHED_CANOE;

        public static bool WE_ARE_TESTING_ANDROID;
    }
}
