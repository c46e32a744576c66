/*
 * Casts the ice spell in waves of projectiles aimed near a touch point. StartMagic pays the mana
 * cost and fires the first bolt at once. Update then adds the wave's other bolts through delayed
 * coroutines and begins further waves until the wave counter passes GameConstants.IceLv. The flags
 * isEnd, isOnceEnd, isNewWave and isFirst form the state shared by Update, the coroutines and
 * InitMagic. Update also shows the low-mana hint when mana is below the cost and hides it once
 * mana recovers.
 */
using UnityEngine;
using System.Collections;
public class IceMagicCtr : MonoBehaviour {
	public GameObject IcePrefab;
	public BarClipAnim MagicBar;
	public LowFoodManaAnim lowManaAnim;
	private int count;
	private float endY;
	private int lv;
	private int[] Mana = new int[8] { 30, 40, 50, 55, 55, 60, 65, 75 };
	private int Magic_Ice = 30;

	private Vector3 touchPos = Vector3.zero;
	private bool isFirst = true;
	private bool isOnceEnd = true;
	private bool isEnd = true;
	private bool isNewWave = true;
	private int num = 3;

	
	// Use this for initialization
	void Start () {
		Magic_Ice = Mana[GameConstants.FreezeTimeLv];
	}
	
	// Update is called once per frame
	void Update () {
		if (GameConstants.IceDmgLv == 0) return;

		if(lowManaAnim.isShow){
			if(MagicBar.magic >= Magic_Ice){
				lowManaAnim.Hide();
			}
		}else{
			if(MagicBar.magic < Magic_Ice){
				lowManaAnim.Show();
			}
		}

		if(isEnd) return;
		if(isOnceEnd){
			isOnceEnd = false;
			count = 0;
			isFirst = true;
			isNewWave = false;
			StartCoroutine(Release());
		}

		if(!isOnceEnd && isNewWave){
			// count rises before the coroutine starts and its delay is read at once, so the three
			// extra bolts follow after 0.2, 0.3 and 0.4 seconds.
			if(count != num){
				count ++;
				StartCoroutine(InitOthers());
			}else{
				isOnceEnd = true;
				lv++;
				// lv counts finished waves from 0, so an IceLv of 2 gives three waves.
				if(lv > GameConstants.IceLv){
					isEnd = true;
				}
			}
		}
	}

	public bool StartMagic(Vector3 touch){
		if(isEnd){
			if(MagicBar.magic < Magic_Ice){
				return false;
			}else{
				MagicBar.currtMana = MagicBar.magic;
				MagicBar.magic -= Magic_Ice;
				touchPos = touch;
				lv = 0;
				count = 0;
				isEnd = false;
				isFirst = true;
				InitMagic();
				isOnceEnd = false;
				return true;
			}
		}else{
			return false;
		}
	}

	IEnumerator Release () {
		yield return new WaitForSeconds(1.2f);
		isNewWave = true;
		InitMagic();
	}

	IEnumerator InitOthers () {
		yield return new WaitForSeconds(0.1f*(count+1));
		InitMagic();
	}

	void InitMagic(){
		GameObject model = (GameObject)Instantiate(IcePrefab);
		IceTail logic = model.GetComponentInChildren<IceTail>();
		endY = GetEndY();
		model.transform.position = new Vector3(0.0f, 0.0f, model.transform.position.z + endY);
		if(isFirst){
			isFirst = false;
			// Finds the x where a line of slope 1.732 through the touch point meets height endY;
			// touch (1, 0) with endY -0.26 gives x of about 1.15.
			Vector2 target = new Vector2((endY - touchPos.y - 1.732f * touchPos.x) / -1.732f, endY);
			logic.Release(target);
		}else{
			float factor = Random.Range(-0.4f, 0.4f);
			logic.Release(new Vector2((endY - (touchPos.y + factor) - 1.732f * (touchPos.x + factor)) / -1.732f, endY));
		}

	}

	float GetEndY () {
		if(isFirst){
			// The aimed bolt keeps the touch height clamped to -0.7..-0.26, while scattered bolts
			// take a random height in -0.6..-0.26.
			if(touchPos.y < -0.7f){
				return -0.7f;
			}else if(touchPos.y < -0.260f){
				return touchPos.y;
			}else{
				return -0.260f;
			}
		}else{
			return Random.Range(-0.6f, -0.26f);
		}
	}
}
