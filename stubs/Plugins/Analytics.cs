// Stands in for the analytics and remote-config plug-ins: Google Analytics (GATrackerController, Pritaza.Tracker),
// Fabric Crashlytics (Fabric.Crashlytics, FabricController) and Google Tag Manager (TAGManagerController).
// Nothing is sent; the Tag Manager flags keep the values of the released containers.
namespace Pritaza
{
    public class Tracker
    {
        public void SendEvent(string category, string action, string label, long value) { }
    }
}

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void RecordCustomException(string name, string reason, string stackTrace) { }
    }
}

public static class GATrackerController
{
    public static Pritaza.Tracker GetTracker() { return null; }
    public static void SendEvent(string category, string action, string label, long value) { }
}

public static class FabricController
{
    public static void CrashlyticsTest() { }
}

public class TAGManagerController
{
    private static TAGManagerController _Instance;

    public static TAGManagerController GetInstance()
    {
        if (_Instance == null)
            _Instance = new TAGManagerController();
        return _Instance;
    }

    public bool GetAIJODEnable() { return true; }
    public bool GetAIJEABEnable() { return true; }
    public bool GetAITOEYEnable() { return true; }
    public bool GetAIJAADRAMAEnable() { return true; }
}
