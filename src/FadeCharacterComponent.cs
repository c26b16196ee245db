/*
 * Fades a character out and then destroys it. StartFadeOut enables the component, sets alpha to 1
 * and swaps in each child renderer's configured fade shader. Update then lowers alpha each frame
 * and writes it to every renderer's material.
 */
using UnityEngine;

public class FadeCharacterComponent : MonoBehaviour, FadeCharacterInterface
{
    [SerializeField]
 	private FadeCharacterParameters m_Parameters;
    private Renderer[] m_Renderers;
 
    private float m_Alpha;

    public void StartFadeOut()
    {
        enabled = true;
        m_Alpha = 1.0f;
        
        m_Renderers = gameObject.GetComponentsInChildren<Renderer>();
        
        m_Renderers.ForEach(r => ReplaceShader(r));
    }
    
    private void ReplaceShader(Renderer renderer)
    {
    	FadeCharacterParameters.ShaderReplacement replacement = m_Parameters.FindShaderReplacement(renderer.material.shader);
    	if(replacement != null)
    	{
    		renderer.material.shader = replacement.FadeOutShader;
    	}
    }
    
    private void Awake()
    {
        // Starts disabled so that Update runs only after StartFadeOut.
        enabled = false;
    }
    
    private void Update()
    {
        // With FadeTime 2, alpha drops by 0.5 per second, so the object is destroyed about two
        // seconds after the fade starts.
        m_Alpha -= Time.deltaTime / m_Parameters.FadeTime;
        if(m_Alpha < 0)
        {
            Destroy(gameObject);
            return;
        }

        m_Alpha = Mathf.Clamp01(m_Alpha);
        
        foreach(Renderer renderer in m_Renderers)
        {
            if(renderer == null)
            {
                // Skips child renderers that were destroyed during the fade.
                continue;
            }
            
            renderer.material.SetFloat(m_Parameters.AlphaVariableName, m_Alpha);
        }
    }
}
