/*
 * Action that animates one float property on every listed Material from a start value to an end
 * value over 0.1 seconds, then sets the end value exactly. Time advances by the frame delta while
 * the loop waits on fixed updates. With 0.02-second frames, the lerp reaches 1 after five steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ActionChangeGlobalMaterialProperty : ScriptableObject, ActionInterface<GameObject>
{
    public Material[] Materials = null;
    public string MaterialPropertyName = string.Empty;
    public float ValueToChangeFrom = 0.0f;
    public float ValueToChangeTo = 0.0f;
    
    public IEnumerator Run( GameObject gameObject)
    {
        // With no materials or no property name there is nothing to change, so the action ends at
        // once.
        if( Materials == null || Materials.Length == 0 )
            yield break;
        
        if ( string.IsNullOrEmpty(MaterialPropertyName))
            yield break;
        
        // Initialise time and lerp.
        float currentTime = 0.0f;
        float currentLerp = 0.0f;
        float LerpTime = 0.1f;
        
        // While we are lerping do your stuff.
        while(currentLerp < 1.0f)
        {
            currentTime += Time.deltaTime;
			// The LerpTime guard makes a zero duration jump straight to the end value instead of
			// dividing by zero.
			currentLerp = LerpTime > 0 ? Mathf.Clamp01(currentTime / LerpTime) : 1;
            float valueThisFrame = Mathf.Lerp(ValueToChangeFrom, ValueToChangeTo, currentLerp);
            SetMaterialsValue(MaterialPropertyName, valueThisFrame);
            yield return new WaitForFixedUpdate();
        }
        
        // Set exact value in the end.
        SetMaterialsValue(MaterialPropertyName, ValueToChangeTo);
    }
    
    private void SetMaterialsValue(string propertyName, float value)
    {
        for(int i=0; i < Materials.Length; ++i)
        {
            Materials[i].SetFloat(propertyName, value);
        }
    }
    
    public void Finish(GameObject gameObject, bool interrupted)
    {
        
    }
}
