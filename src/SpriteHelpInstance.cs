/*
 * Serves gun sprites by name. The first time one is needed, it creates the helper from the
 * Prefabs/GunSpriteHelp resource as a child of this object.
 */
using UnityEngine;

public class SpriteHelpInstance : BaseMonoInstance<SpriteHelpInstance> {
    public SpriteHelp GunSpriteHelp;

    public Sprite GetGunSprite(string spriteName)
    {
		if (!GunSpriteHelp) {
			GunSpriteHelp = gameObject.CreateLocalChild( Resources.Load<GameObject>( "Prefabs/GunSpriteHelp" ) ).GetComponent<SpriteHelp>();
        }

        return GunSpriteHelp.GetSpriteByName(spriteName);
    }
}
