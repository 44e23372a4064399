// Stand-in for Unity's render pipeline settings (UnityEngine.Rendering GraphicsSettings and RenderPipelineAsset, and URP's UniversalRenderPipelineAsset and MsaaQuality): plain settings objects, nothing rendered.
namespace UnityEngine.Rendering
{
    public abstract class RenderPipelineAsset : ScriptableObject
    {
    }

    public sealed class GraphicsSettings : Object
    {
        // The pipeline in use; null means Unity's built-in pipeline.
        public static RenderPipelineAsset renderPipelineAsset { get; set; }

        static GraphicsSettings()
        {
            Frames.ResetHooks += () => renderPipelineAsset = null;
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    // Anti-aliasing samples per pixel.
    public enum MsaaQuality { Disabled = 1, _2x = 2, _4x = 4, _8x = 8 }

    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        private float m_RenderScale = 1f;
        private int m_MsaaSampleCount = 1;

        public float renderScale
        {
            get { return m_RenderScale; }
            set { m_RenderScale = Mathf.Clamp(value, 0.1f, 2f); }
        }

        // 1, 2, 4 or 8 samples; other values go to the nearest allowed count below.
        public int msaaSampleCount
        {
            get { return m_MsaaSampleCount; }
            set { m_MsaaSampleCount = value >= 8 ? 8 : value >= 4 ? 4 : value >= 2 ? 2 : 1; }
        }

        // The color grading lookup texture.
        public Texture colorGradingLut { get; set; }
    }
}
