/*
 * Casts a chain of lightning strikes. StartMagic pays the mana cost, puts the first strike at the
 * touch point and sets num from GameConstants.LightLv. Update then starts one delayed spawn per
 * frame until count reaches num, and it toggles the low-mana hint against the cost.
 */
using UnityEngine;
using System.Collections;
public class LightMagicCtr : MonoBehaviour {
	public GameObject LightPrefab;
	public BarClipAnim MagicBar;
	public LowFoodManaAnim lowManaAnim;
	private bool isStart = false;
	private int[] Mana = new int[8] { 30, 35, 40, 45, 50, 55, 65, 75 };
	private int Magic_Light = 30;
	private int num;
	private int count;
	private Vector3 touchPos = Vector3.zero;
	private float preX;
	private int factor;
	private bool isFirst = true;
	// Use this for initialization
	void Start () {
		Magic_Light = Mana[GameConstants.ParalyzeTimeLv];
	}
	
	// Update is called once per frame
	void Update () {
		if (GameConstants.LightDmgLv == 0) return;
		if(lowManaAnim.isShow){
			if(MagicBar.magic >= Magic_Light){
				lowManaAnim.Hide();
			}
		}else{
			if(MagicBar.magic < Magic_Light){
				lowManaAnim.Show();
			}
		}
		if(isStart){
			if(count != num){
				// The delay is read before count rises, so the extra strikes land after 0.1, 0.2,
				// 0.3 seconds and so on.
				StartCoroutine(InitOthers());
				count ++;
			}else{
				isStart = false;
			}
		}
	}

	public bool StartMagic(Vector3 touch){
		if(!isStart){
			if(MagicBar.magic < Magic_Light){
				return false;
			}
			MagicBar.currtMana = MagicBar.magic;
			MagicBar.magic -= Magic_Light;
			factor = 1;
			touchPos = touch;
			isFirst = true;
			isStart = true;
			count = 0;
			num = GameConstants.LightLv;
			InitMagic();
			isFirst = false;
			return true;
		}else{
			return false;
		}
	}

	IEnumerator InitOthers () {
		yield return new WaitForSeconds(0.1f*(count + 1));
		InitMagic();
	}

	void InitMagic(){
		GameObject model = (GameObject)Instantiate(LightPrefab);
		LightLogic logic = model.GetComponent<LightLogic>();
		if(isFirst){
			// The first strike keeps the touch x, with its height clamped to -0.59..-0.28.
			model.transform.position = new Vector3(touchPos.x, Mathf.Clamp(touchPos.y, -0.59f, -0.28f),
			                                       model.transform.position.z);
			preX = touchPos.x;
		}else{
			// Once a strike passes x 1.9 the chain turns left until the next cast, stepping 0.5
			// each time; from 1.7 it goes 2.2, 1.7, 1.2.
			if(preX > 1.9f){
				factor = -1;
			}
			float factorX = 0.5f * factor;
			float y = Random.Range(-0.59f, -0.28f);
			model.transform.position = new Vector3(preX + factorX, y, model.transform.position.z + y);
			preX = model.transform.position.x;
		}
	}
}
