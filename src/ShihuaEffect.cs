/*
 * Runs a timed petrify effect by ramping a "_Changing" shader float between 0 and 1 on a body
 * material and, in a shorter delayed window, on a weapon material. Setting isStone stamps the
 * start times, and LateUpdate then ramps both values from real time, so a zero time scale does not
 * stop it. The static S_InitShadow helpers separately rebuild a CharacterShadow component after a
 * delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShihuaEffect : MonoBehaviour
{
	public float weaponTop;//顶部
	public float weaponBottom;//底部
	Material bodyMat;
	Material weaponMat;
	float rate;
	float weaponRate;
	float startTime = float.NegativeInfinity;
	public static float stoneDensityMonster = 1.6f;
	public static float stonePowerMonster = 0.2f;
	public static float stoneBrightnessMonster = -0.2f;
	public static float stoneDensityPlayer = 1.6f;
	public static float stonePowerPlayer = 0.5f;
	public static float stoneBrightnessPlayer = 0.4f;
	public static Color flashWhiteColor = new Color(161/255f,199/255f,251/255f);
    public static float flashPowerPlayer = 0f;
	public static float flashPowerMonster = 0.6f;
	public float time = 1f;
	float startTimeWeapon = float.NegativeInfinity;
	float weaponTime = 0.1f;



	/// <summary>
	/// The weapon's share of the time matches its share of the height: time 1, bodyHeight 2,
	/// weaponTop 1.5 and weaponBottom 1 give weaponTime 0.25.
	/// </summary>
	void Awake()
	{
		Transform body = findChild(transform, "body");
		Transform weapon = findChild(transform, "weapen");
		bodyMat = body.GetComponent<SkinnedMeshRenderer>().material;
		weaponMat = weapon.GetComponent<SkinnedMeshRenderer>().material;
		float changeHeight = weaponTop - weaponBottom;
		bodyMat.SetFloat("_ChangingHeight", bodyHeight);
		weaponMat.SetFloat("_ChangingHeight", changeHeight);		
		weaponTime = time*changeHeight/bodyHeight;
		mModelAnim = this.transform.GetComponent<Animator>();
	}

	void Start()
	{
		// Until this point the isStone setter only records the flag, so these lines snap both
		// materials to the end state without animating.
		isFirst = false;
		bodyMat.SetFloat("_Changing", _isStone ? 1 : 0 );
		weaponMat.SetFloat("_Changing",  _isStone ? 1 : 0 );
	}

	/// <summary>
	/// Takes a GameObject or a Transform. Repeat calls for one Transform in the same frame schedule
	/// only one rebuild.
	/// </summary>
	public static void S_InitShadow(object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go == null)
		{
			Transform tf = obj as Transform;
			if (tf == null)
			{
				return ;
			}
			go = tf.gameObject;
		}

		if (duplicateFiliterDic.Count > 0 && !duplicateFiliterDic.ContainsValue(Time.frameCount))
		{
			duplicateFiliterDic.Clear();
		}
		if (duplicateFiliterDic.ContainsKey(go.transform))
		{
			if (duplicateFiliterDic[go.transform] == Time.frameCount)
			{
				return;
			}
		}

		duplicateFiliterDic[go.transform] = Time.frameCount;
		
		S_InitShadow(go,0.1f);
	}

	public static void S_InitShadow(GameObject go, float delay)
	{
		GallaVan.C_Extend_Delayed.S_Delay(GallaVan.C_Tools.mono, delay).d_DelayEndEvent = (() =>
		   {
			   // The object may be destroyed during the delay.
			   if (go == null)
			   {
				   return;
			   }
			   CharacterShadow shader = go.GetComponent<CharacterShadow>();
			   if (shader!=null)
			   {
				   GameObject.DestroyImmediate(shader);
			   }
			   shader = go.AddComponent<CharacterShadow>();
		   });
	}



	/// <summary>
	/// Heights are reapplied every frame so edited values take effect at once. The weapon ramp
	/// waits while startTimeWeapon is still ahead.
	/// </summary>
	void LateUpdate()
	{
		float changeHeight = weaponTop - weaponBottom;
		bodyMat.SetFloat("_ChangingHeight", bodyHeight);
		weaponMat.SetFloat("_ChangingHeight", changeHeight);
		weaponTime = time*changeHeight/bodyHeight;
		float deltaTime = Time.realtimeSinceStartup - startTime;
		float weaponDeltaTime=Time.realtimeSinceStartup - startTimeWeapon;
		
		if (deltaTime < time)
		{
			
			if (_isStone)
			{
				rate = deltaTime / time;
			}
			else
			{
				rate = 1f - deltaTime / time;
			}
			
			bodyMat.SetFloat("_Changing", rate);
		}
		else if (rate != (_isStone ? 1f : 0f))
		{
			rate = _isStone ? 1f : 0f;
			bodyMat.SetFloat("_Changing", rate);
		}

		if (weaponDeltaTime > 0 && weaponDeltaTime < weaponTime)
		{
			if (_isStone)
			{
				weaponRate = weaponDeltaTime/weaponTime;
			}
			else
			{
				weaponRate = 1f - weaponDeltaTime/weaponTime;
			}
			if (weaponRate >= 0.0f && weaponRate <= 1.0f)
			{
				weaponMat.SetFloat("_Changing", weaponRate);
			}
		}
		else if (weaponDeltaTime >= weaponTime && weaponRate != (_isStone ? 1f : 0f))
		{
			weaponRate = _isStone ? 1f : 0f;
			weaponMat.SetFloat("_Changing", weaponRate);
		}

	}
	bool isFirst =true;
	bool _isStone;
	public bool isStone
	{
		get
		{
			return _isStone;
		}
		set
		{
			_isStone = value;
			if (!isFirst)
			{
				startTime = Time.realtimeSinceStartup;
				// When turning to stone, the weapon starts once the body ramp reaches weaponTop:
				// time 1, bodyHeight 2 and weaponTop 1.5 start it 0.25 s later. When reverting, it
				// waits time * weaponBottom / bodyHeight.
				if (_isStone)
				{
					startTimeWeapon = startTime + time * (bodyHeight-weaponTop) / bodyHeight;
				}
				else
				{
					startTimeWeapon = startTime + time * (weaponBottom) / bodyHeight;
				}
				rate = _isStone ? 0 : 1;
				weaponRate = _isStone ? 0 : 1;
				bodyMat.SetFloat("_Changing", rate);
				weaponMat.SetFloat("_Changing", weaponRate);
			}
			// The animator stays off while petrified.
			mModelAnim.enabled = !_isStone;
		}
	}




	Animator mModelAnim;
	public float bodyHeight;

	/// <summary>
	/// Searches depth-first: each child is compared, then its subtree is searched before the next
	/// sibling. Returns null if nothing matches.
	/// </summary>
	Transform findChild(Transform obj, string name)
	{
		Transform ret = null;
		for (int i = 0; i < obj.childCount; i++)
		{
			Transform child = obj.GetChild(i);
			if (child.name.Equals(name))
			{
				ret = child;
				break;
			}
			ret = findChild(child, name);
			if (ret)
			{
				break;
			}
		}
		return ret;
	}

    static Dictionary<Transform, int> duplicateFiliterDic = new Dictionary<Transform, int>();
}
