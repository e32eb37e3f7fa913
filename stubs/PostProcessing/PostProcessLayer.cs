// Stand-in for the Post Processing package's PostProcessLayer; not the real package (draws nothing).
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessLayer : MonoBehaviour
    {
    }
}
