using UnityEngine;

public class LessFrame : MonoBehaviour
{
    public RenderTexture m_SavedTexture;
    public int factor;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Copies a new frame only every factor-th frame and shows the saved one otherwise; factor must
    /// be non-zero or the modulo throws.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (Time.frameCount % factor == 0)
        {
            Graphics.Blit( source, m_SavedTexture);
            
        }

        // The held texture is output every frame so the screen never goes blank between updates.
        Graphics.Blit( m_SavedTexture, destination);
    }
}
