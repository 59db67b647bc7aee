/*
 * Holds the stats of the current gun, read from DateManager's gun table, and pushes them to the
 * player's PlayerMag. It also plays the gun's shot, shell-case and bomb-changing sounds through
 * SoundManager. It is a lazily created plain singleton. init must run once an object tagged
 * "Player" with a PlayerMag exists, and before SetLevel, which uses that reference.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using GameFrameWork;
using UnityEngine;

public class GunMag
{


	protected static GunMag m_Instance = null;

	private int NumberOfBullets;
	private int AttackNum;
	private string GunName;
	private float FiringRate;
	private int Level;



	private PlayerMag playeradte;

	private float GunInterval;//转弹时间
	private int ISCanPierceThrough;//能不能穿透
	private int NumofOneGun;//攻击数量
	private int MaxShootNum;

	/// <summary>
	/// 震动系数
	/// </summary>
	private int VibrationCoefficient;

	//枪械的声音
	private int ShootGun;
	/// <summary>
	/// 弹壳的声音
	/// </summary>
	private int AudioShellCase;
	/// <summary>
	/// 弹仓转的声音
	/// </summary>
	private int AudioBombChanging;

	//枪械的动画
	public string[] gunAnim;

	public static GunMag Getinstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new GunMag();
		}
		return m_Instance;
	}

	public void init()
	{
		playeradte = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMag>();
	}

	public void SetLevel(int num,bool IsHZuangdan = false)
	{
		Level = num;
		string[] str = null;
		// Each field below is read from this level's row at its TagOgGunDate column index.
		// int.Parse and float.Parse throw FormatException on a non-numeric cell.
		str = DateManager.GetInstance.GetDateOfGun(num);

		NumberOfBullets = int.Parse(str[(int)DateManager.TagOgGunDate.AmmunitionQuantity]);
		AttackNum = int.Parse(str[(int)DateManager.TagOgGunDate.AttackNum]);
		GunName = str[(int)DateManager.TagOgGunDate.Name];
		FiringRate = float.Parse(str[(int)DateManager.TagOgGunDate.Speed]);
		GunInterval = float.Parse(str[(int)DateManager.TagOgGunDate.SupplementaryTime]);
		ISCanPierceThrough = int.Parse(str[(int)DateManager.TagOgGunDate.IsCanPenetration]);
		NumofOneGun = int.Parse(str[(int)DateManager.TagOgGunDate.Penetration]);
		MaxShootNum = int.Parse(str[(int)DateManager.TagOgGunDate.Penetration]);
		VibrationCoefficient = int.Parse(str[(int)DateManager.TagOgGunDate.VibrationCoefficient]);

		ShootGun = int.Parse(str[(int)DateManager.TagOgGunDate.AudioShoot]);
		AudioShellCase = int.Parse(str[(int)DateManager.TagOgGunDate.AudioShellCase]);
		AudioBombChanging = int.Parse(str[(int)DateManager.TagOgGunDate.AudioBombChanging]);

        // A '#'-separated list: "idle#fire" gives two entries.
        gunAnim = str[(int)DateManager.TagOgGunDate.Animation].Split('#');

		// PlayerMag receives every parsed value plus the flag, and the same flag then decides
		// whether the bomb-changing sound plays.
		playeradte.UpdateGunDates(Level, NumberOfBullets, AttackNum, GunName, FiringRate,GunInterval,ISCanPierceThrough,NumofOneGun,MaxShootNum, VibrationCoefficient, IsHZuangdan);

		if(IsHZuangdan)
			AudioBombChanging_();
	}

	/// <summary>
	/// 播放枪声
	/// </summary>
	public void ShootGun_()
	{
		SoundManager.Instance.PlayAudioOnce(ShootGun, null, 1f, false);
		// The sequence holds no tweens. Inserting the callback at 0.4 s turns it into a 0.4-second
		// timer, so the shell-case sound follows the shot, with 0.6 passed where the shot passes
		// 1.
		var seq = DOTween.Sequence();//声明一个Dotween动画

		seq.InsertCallback(0.4f, //设置第几秒，从动画起始时算开始
			() =>
			{
				SoundManager.Instance.PlayAudioOnce(AudioShellCase, null, 0.6f, false);
			});
	}

	/// <summary>
	/// 弹仓到位
	/// </summary>
	private void AudioBombChanging_()
	{
		SoundManager.Instance.PlayAudioOnce(AudioBombChanging, null, 1f, false);
	}
}
