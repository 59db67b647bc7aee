/*
 * Picks sprites from an inspector-assigned array, by index or by name, and puts them on a UI Image
 * or a SpriteRenderer. The target component is looked up on first use when its field is unset.
 * Both lookups fall back to the first sprite when the index or name is not found, and the name
 * lookup builds a name-to-sprite dictionary on its first call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteHelp : MonoBehaviour {
    public Sprite[] AllSprite;
    private Dictionary<string, Sprite> _spriteDic;

    public Image mImage;
    public void SetImageSprite(int index)
    {
        // Cached after the first lookup, so later calls skip GetComponent.
        if (mImage == null)
            mImage = GetComponent<Image>();
        mImage.sprite=GetSpriteById(index);
    }
    public SpriteRenderer mSpriteRenderer;
    public void SetSpriteRenderer(int index)
    {
        if (mSpriteRenderer == null)
            mSpriteRenderer = GetComponent<SpriteRenderer>();
        mSpriteRenderer.sprite=GetSpriteById(index);
    }

    public void SetImageSprite(string spriteName)
    {
        if (mImage == null)
            mImage = GetComponent<Image>();
        mImage.sprite = GetSpriteByName(spriteName);
    }

    public void SetSpriteRenderer(string spriteName)
    {
        if (mSpriteRenderer == null)
            mSpriteRenderer = GetComponent<SpriteRenderer>();
        mSpriteRenderer.sprite = GetSpriteByName(spriteName);
    }

    public Sprite GetSpriteById(int id)
    {
        // Out-of-range ids, such as 5 with four sprites or -1, return element 0. An empty array
        // throws here.
        if (id < 0 || id >= AllSprite.Length)
        {
            return AllSprite[0];
        }

        return AllSprite[id];
    }

    public Sprite GetSpriteByName(string spriteName)
    {
        // Built once from AllSprite, so sprites added to the array later are not found by name.
        // When names repeat, the later sprite in the array wins.
        if (null == _spriteDic)
        {
            _spriteDic = new Dictionary<string, Sprite>();
            foreach (Sprite sprite in AllSprite)
            {
                _spriteDic[sprite.name] = sprite;
            }
        }
        if (_spriteDic.ContainsKey(spriteName))
        {
            return _spriteDic[spriteName];
        }
        else
        {
            return AllSprite[0];
        }
    }


}
