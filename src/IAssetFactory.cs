using UnityEngine;

/// <summary>
/// 资源加载工厂: where the game gets its sprites, sounds and models by name (LocalAssetFactory).
/// </summary>
public interface IAssetFactory
{
    Sprite LoadTaskSprite(string name);
    Sprite LoadSprite(string name);
    AudioClip GetAudio(string name);
    GameObject EnemyGameObj(string name);
    GameObject GunsLoad(string name);
    GameObject ShowGunsLoad(string name);
    GameObject OtherGame(string name);
    GameObject EffectGet(string name);
    GameObject ScenceGame(string name);
    GameObject EffectNotInstanceGet(string name);
}
