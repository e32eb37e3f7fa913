/*
 * Numbers the Android, iOS and Editor platform kinds zero through two.
 */
namespace ByteDance.Union {
    public enum LGEditorPlatformType {
        Android = 0,
        iOS = 1,
        Editor = 2,
    }
}
