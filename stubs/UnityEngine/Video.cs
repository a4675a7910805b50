// Stand-in for Unity's VideoPlayer: keeps the texture it renders to; plays nothing.
namespace UnityEngine.Video
{
    public class VideoPlayer : MonoBehaviour
    {
        public RenderTexture targetTexture { get; set; }
        public Texture texture { get { return targetTexture; } }
    }
}
