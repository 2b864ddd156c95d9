/*
 * When any collider enters this trigger, swaps the scene skybox and fog to match the trigger
 * object's name, loading the skybox material from Resources; names other than the three handled
 * leave the settings unchanged.
 */
using UnityEngine;
using System.Collections;

 [System.Serializable]

public class ChangeSkybox : MonoBehaviour{
public  ChangeSkybox ()
    {
    }
private string EntranceName;

public Color DesertFogColor;

public Color GreenFogColor;

public Color SnowFogColor;

public virtual void Start() {
EntranceName = transform.name;
}

public virtual void OnTriggerEnter(Collider other) {
StartCoroutine("SetSkyboxAndFog");
}

public virtual IEnumerator SetSkyboxAndFog() {
if(EntranceName.Equals("grass_entrance"))
{
RenderSettings.skybox =  (Material) Resources.Load("GreenMountains");
RenderSettings.fogColor = GreenFogColor;
RenderSettings.fogDensity = 0f;
}
else if(EntranceName.Equals("snow_entrance"))
{
RenderSettings.skybox =  (Material) Resources.Load("Snow");
RenderSettings.fogColor = SnowFogColor;
RenderSettings.fogDensity = 0.01f;
}
else
 if(EntranceName.Equals("desert_entrance"))
{
RenderSettings.skybox =  (Material) Resources.Load("Desert");
RenderSettings.fogColor = DesertFogColor;
RenderSettings.fogDensity = 0.005f;
}
// Every setting is applied before this single yield, so it takes effect as soon as the coroutine
// starts.
yield return null;
}
}
