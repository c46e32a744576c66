using UnityEngine;
using System.Collections;
public class FireMagicCtr : MonoBehaviour {
	public GameObject FirePrefab;
	public BarClipAnim MagicBar;
	public LowFoodManaAnim lowManaAnim;
	private bool isStart = false;
	/// <summary>
	/// Cost is indexed by GameConstants.BurnTimeLv (0 to 7).
	/// </summary>
	private int[] Mana = new int[8] { 30, 35, 40, 45, 50, 55, 65, 75 };
	private int Magic_Fire = 30;
	private int num;
	private int count;
	private Vector3 touchPos = Vector3.zero;
	private bool isFirst = true;
	
	void Start () {
		Magic_Fire = Mana[GameConstants.BurnTimeLv];
	}
	
	void Update () {
		// Fire is never locked, so the low-mana hint always runs.
		if(lowManaAnim.isShow){
			if(MagicBar.magic >= Magic_Fire){
				lowManaAnim.Hide();
			}
		}else{
			if(MagicBar.magic < Magic_Fire){
				lowManaAnim.Show();
			}
		}
		if(isStart){
			if(count != num){
				// Extra balls follow after 0.2, 0.4 … s, giving FireLv + 1 balls in all.
				StartCoroutine(InitOthers());
				count ++;
			}else{
				isStart = false;
			}
		}
	}
	
	public bool StartMagic(Vector3 touch){
		if(isStart || MagicBar.magic < Magic_Fire){
			return false;
		}
		MagicBar.currtMana = MagicBar.magic;
		MagicBar.magic -= Magic_Fire;
		touchPos = touch;
		isFirst = true;
		isStart = true;
		count = 0;
		num = GameConstants.FireLv;
		InitMagic();
		isFirst = false;
		return true;
	}
	
	IEnumerator InitOthers () {
		yield return new WaitForSeconds(0.2f*(count + 1));
		InitMagic();
	}
	
	/// <summary>
	/// The first ball lands on the touch, held to the ground band [-0.7, -0.26]; the others land
	/// up to 0.3 to either side of it at a random height in the band.
	/// </summary>
	void InitMagic(){
		GameObject model = (GameObject)Instantiate(FirePrefab);
		FireLogic logic = model.GetComponentInChildren<FireLogic>();
		if(isFirst){
			logic.Release(new Vector2(touchPos.x, Mathf.Clamp(touchPos.y, -0.7f, -0.26f)));
		}else{
			logic.Release(new Vector2(touchPos.x + Random.Range(-0.3f, 0.3f), Random.Range(-0.7f, -0.26f)));
		}
	}
}
