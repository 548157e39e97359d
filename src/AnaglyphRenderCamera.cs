using UnityEngine;
using UnityEngine.UI;

/// <summary>This component applies a anaglyph shader to the attached camera.</summary>
[System.Serializable]
public class AnaglyphRenderCamera : MonoBehaviour
{
    public Material anaglyphMaterial;
    protected Material contrastMaterial;


    public AnaglyphRenderCamera(){
    }
    
    /// <summary>A unity function called when the first time the component becomes active.</summary>
    public virtual void Start(){
        // A material assigned in the inspector is kept; only a missing one is fetched from
        // k.anaglyph.
        if(!(bool)anaglyphMaterial) anaglyphMaterial = k.anaglyph.GetMaterial();
        this.contrastMaterial = k.contrast.GetMaterial();
    }
    
    public virtual void SetAnaglyphMaterial(Material _anaglyphMaterial){
        this.anaglyphMaterial = _anaglyphMaterial;
    }

    /// <summary>A unity function called before the camera renders the scene.</summary>
    public virtual void OnPreRender(){
        if(k.anaglyph.activated && (bool)this.anaglyphMaterial){
            GL.PushMatrix();
            // LoadOrtho maps the screen to 0..1 on both axes, so the quad below covers the whole
            // view with texture coordinates matching its corners.
            GL.LoadOrtho();
            // Each shader pass draws the full-screen quad once, so a multi-pass material gets
            // every pass.
            for (int i = 0; i < this.anaglyphMaterial.passCount; i ++)
            {
                this.anaglyphMaterial.SetPass(i);
                
                GL.Begin(GL.QUADS);
                GL.TexCoord2(0, 0);
                GL.Vertex3(0.0f, 0.0f, 0);
                GL.TexCoord2(1, 0);
                
                GL.Vertex3(1, 0, 0);
                GL.TexCoord2(1, 1);
                GL.Vertex3(1, 1, 0);
                GL.TexCoord2(0, 1);
                GL.Vertex3(0.0f, 1, 0);

                GL.End();
            }
            
            GL.PopMatrix();
        }
        
        // The contrast filter runs after the anaglyph quad; it copies the target texture to a
        // temporary one and writes the filtered result back to the target.
        RenderTexture target = this.GetComponent<Camera>().targetTexture;
        if(kGlobals.contrastVisible && (bool)this.contrastMaterial && target != null){
            RenderTexture temp = RenderTexture.GetTemporary(target.width, target.height, 0, target.format);
            Graphics.Blit(target, temp);
            Graphics.Blit(temp, target, this.contrastMaterial);
            RenderTexture.ReleaseTemporary(temp);
        }
    }
}
