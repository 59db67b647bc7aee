/*
 * Copies the color, direction and intensity of two lights into global shader properties every
 * frame, also in edit mode, so shaders can read a main light and a separate character light; an
 * unassigned light is skipped.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CustomLight : MonoBehaviour
{
    public Light mainLight;
    public Light characterLight;

    // Update is called once per frame
    void Update()
    {
        if (mainLight != null)
        {
            SetMainLight();
        }
        if (characterLight != null)
        {
            SetCharacterLight();
        }
    }

    void SetCharacterLight()
    {
        Shader.SetGlobalColor("_SLightColor", characterLight.color);
        // Rotating Vector3.back gives the direction opposite to where the light shines; a light
        // with identity rotation shines along +Z and yields (0,0,-1).
        Vector3 lDirection = Vector3.back;
        Vector3 rotateDirection = characterLight.transform.rotation * lDirection;
        Shader.SetGlobalVector("_SLightDir", rotateDirection);
        Shader.SetGlobalFloat("_SLightIntensity", characterLight.intensity);
    }

    void SetMainLight()
    {
        Shader.SetGlobalColor("_MLightColor", mainLight.color);
        Vector3 lDirection = Vector3.back;
        Vector3 rotateDirection = mainLight.transform.rotation * lDirection;
        Shader.SetGlobalVector("_MLightDir", rotateDirection);
        Shader.SetGlobalFloat("_MLightIntensity", mainLight.intensity);
    }
}
