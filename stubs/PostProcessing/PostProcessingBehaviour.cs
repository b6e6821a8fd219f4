// Stand-in for the parts of Unity's post-processing stack that the scripts use beside
// MaterialFactory (which is in src/): the camera's effects component, switched by enabled, and
// GraphicsUtils.Destroy. No effects are rendered.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour { }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Object.Destroy(obj); }
    }
}
