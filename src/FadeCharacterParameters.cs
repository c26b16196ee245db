/*
 * An asset that holds the fade time, the name of the material alpha property, and a table mapping
 * normal shaders to fade-out shaders.
 */
using System.Linq;
using UnityEngine;

public class FadeCharacterParameters : ScriptableObject
{
    public float FadeTime;
    public string AlphaVariableName = "_Alpha";
    public ShaderReplacement[] ShaderReplacements;
    
    [System.Serializable]
    public class ShaderReplacement
    {
    	public Shader NormalShader;
    	public Shader FadeOutShader;
    }
    
    public ShaderReplacement FindShaderReplacement(Shader normalShader)
    {
    	// Returns the first matching entry, or null, in which case the caller leaves that
    	// renderer's shader unchanged.
    	return ShaderReplacements.FirstOrDefault(sr => sr.NormalShader == normalShader);
    }
}
