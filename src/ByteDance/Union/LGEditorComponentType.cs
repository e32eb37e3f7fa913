/*
 * Numbers nine editor component kinds, zero through eight, each value set explicitly.
 */
namespace ByteDance.Union {
    public enum LGEditorComponentType {
        Core = 0,
        AdParams = 1,
        AdNet = 2,
        Account = 3,
        Push = 4,
        DevKit = 5,
        GamePlatform = 6,
        Build = 7,
        BuildPush = 8,
    }
}
