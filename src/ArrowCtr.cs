/*
 * Spawns the bow prefab picked by GameConstants.CurrtWeaponID under this object, aims it at the
 * touch or mouse point and fires copies of its arrow templates on a timer. Start must call
 * CalArrowParams before reading MultiLv and AgilityLv, because it adds the weapon's bonuses into
 * those global levels. Each frame, Update aims the bow and sets the fire flags. When the stage has
 * started and the player is holding input or auto-shoot is active, it calls Shoot once timer
 * reaches interval.
 */
using UnityEngine;

public class ArrowCtr : MonoBehaviour {

	public GameObject currWp;
	
	private Arrow upArrow;
	private Arrow midArrow;
	private Arrow downArrow;
	
	private int wpIndex = 1;
	private float angle;
	private float damage=1;
	private float interval=0.1f;
	
	private bool start;
	private Vector3 initScreenPosition=Vector3.zero;
	public bool isAutoShoot;
	private float timer;
	private UICtr uiController;
	private MusicManager musicManager;
	
	/// <summary>
	/// Indexed by GameConstants.CurrtWeaponID to build the prefab path under Resources/Arrows.
	/// </summary>
	private string[] wpsName={"Wp1_1","Wp1_2","Wp1_3","Wp2_1","Wp2_2","Wp2_3","Wp3_1","Wp3_2","Wp3_3",
		"Wp4_1","Wp4_2","Wp4_3","Wp5_1","Wp5_2","Wp5_3","Wp6_1","Wp6_2","Wp6_3","Wp7_1","Wp7_2","Wp7_3",
		"Wp8_1","Wp8_2","Wp8_3","Wp9_1","Wp9_2","Wp9_3","Wp10_3"};
	
	private Arrow upArrow2;
	private Arrow midArrow2;
	private Arrow downArrow2;
	private bool isMobilePlatform=true;
	public bool autoShootStart=false;
	/// <summary>
	/// Seconds between shots, indexed by AgilityLv after weapon bonuses: 0 gives 0.65 and 40 gives
	/// 0.1.
	/// </summary>
	private float[] agilityList = { 0.65f, 0.6f, 0.55f, 0.5f, 0.45f, 0.43f, 0.4f, 0.39f, 0.38f, 0.37f, 0.36f, 0.35f, 0.34f, 0.33f, 0.32f, 0.31f, 
		0.3f, 0.29f, 0.28f, 0.27f, 0.26f, 0.25f, 0.24f, 0.23f, 0.22f, 0.21f, 0.2f, 0.19f, 0.18f, 0.17f, 0.16f, 0.15f, 0.14f, 0.13f,  0.125f, 
		0.12f, 0.115f, 0.11f, 0.105f, 0.1f, 0.1f };
	
	void Awake() {
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
			isMobilePlatform=false;
		}	
	}
		
	// Use this for initialization
	void Start () {		
		// Prefabs are loaded from Resources at runtime, so each listed name must exist under
		// Resources/Arrows.
		musicManager = (MusicManager)GameObject.FindGameObjectWithTag("MM").GetComponent("MusicManager");
		currWp = (GameObject)Instantiate(Resources.Load("Arrows/"+wpsName[GameConstants.CurrtWeaponID],typeof(GameObject)));
		currWp.transform.parent = gameObject.transform;
		
		CalArrowParams();
		
		upArrow = (Arrow)GameObject.Find(currWp.name+"/ArrowUp").GetComponent("Arrow");
		midArrow = (Arrow)GameObject.Find(currWp.name+"/ArrowMid").GetComponent("Arrow");
		downArrow = (Arrow)GameObject.Find(currWp.name+"/ArrowDown").GetComponent("Arrow");
		upArrow.type = Arrow.TYPE_NORMAL_UP;
		midArrow.type = Arrow.TYPE_NORMAL;
		downArrow.type = Arrow.TYPE_NORMAL_DOWN;
		
		// With MultiLv 0, only the middle arrow fires. With 1 to 5, the lower arrow is added:
		// MultiLv 3 gives 0.05*2+0.5 = 0.6 of damage. From 6 up, both side arrows fire: MultiLv 7
		// gives 0.55 of damage.
		if(GameConstants.MultiLv==0){
			upArrow.gameObject.active = false;
			downArrow.gameObject.active = false;
			midArrow.damage = damage;
		}else if(GameConstants.MultiLv <= 5){
			upArrow.gameObject.active = false;
			midArrow.damage = damage;
			downArrow.damage = damage*(0.05f*(GameConstants.MultiLv-1)+0.5f);
		}else{
			upArrow.damage = damage*(0.05f*(GameConstants.MultiLv-6)+0.5f);
			midArrow.damage = damage;
			downArrow.damage = upArrow.damage;
		}
		
		// The side templates stay invisible and only their clones are shown.
		upArrow.gameObject.renderer.enabled = false;
		downArrow.gameObject.renderer.enabled = false;
		
		isAutoShoot = GameConstants.isAutoShoot==1;
		
		// Setting timer equal to interval lets the first shot fire at once.
		timer = interval = agilityList[GameConstants.AgilityLv];
		uiController = (UICtr)Camera.main.GetComponent("UICtr");
		
		// Clears any leftover GUI control, since Update ignores input while hotControl is nonzero.
		GUIUtility.hotControl = 0;
	}
	public void setAutoShoot(){
		isAutoShoot = GameConstants.isAutoShoot==1;
	}
	
	
	/// <summary>
	/// Below 41, each strength level adds 5 damage, so 10 plus a weapon bonus of 3 gives 65. Above
	/// 40, each extra level adds 2.5, so 50 plus 3 gives 5*43+2.5*10 = 240.
	/// </summary>
	private void CalArrowParams(){
		ArrowParams ap = currWp.GetComponent<ArrowParams>();
		if(GameConstants.StrengthLv<=40){
			damage = 5f * (GameConstants.StrengthLv + ap.StrengthLv);
		}else{
			damage = 5f * (40 + ap.StrengthLv) + 2.5f* (GameConstants.StrengthLv-40);
		}
		
		GameConstants.StrengthLv += ap.StrengthLv;
		GameConstants.AgilityLv += ap.AgilityLv;
		GameConstants.RepelLv += ap.RepelLv;
		GameConstants.FatalLv += ap.FatalLv;
		GameConstants.PunctureLv += ap.PunctureLv;
		GameConstants.MultiLv += ap.MultiLv;
		GameConstants.LuckyLv += ap.LuckyLv;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale==0)
			return;
		if (GameConstants.Stage == 0) {
		} else if(isMobilePlatform){
			if(Input.touchCount!=0 && GUIUtility.hotControl==0 && !uiController.IsHandleByUI()){
				if(Input.GetTouch(0).phase==TouchPhase.Began || Input.GetTouch(0).phase==TouchPhase.Moved){
					initScreenPosition = Camera.main.WorldToScreenPoint(currWp.transform.position);
					// Atan2(dx, dy) measures the angle clockwise from screen-up. The checks below
					// snap the left half: upper-left becomes straight up (0) and lower-left
					// becomes straight down (180).
					angle = Mathf.Rad2Deg*Mathf.Atan2(Input.GetTouch(0).position.x-initScreenPosition.x, Input.GetTouch(0).position.y-initScreenPosition.y);
			
					if (angle>-180 && angle<=-90) {
						angle = 180;
					}else if ( angle>-90 && angle<=0) {
						angle	= 0;
					}
			
					// An angle of 0 gives a z rotation of 90, and 90 (pointer to the right) gives
					// 0.
					currWp.transform.eulerAngles = new Vector3(0, 0, 90-angle);
					start=true;

					// Auto-fire starts only after the player has aimed once while the stage is
					// running.
					autoShootStart = StageList.StageStart;
				}else if(!isAutoShoot){
					if(Input.GetTouch(0).phase==TouchPhase.Ended){
						start=false;
					}
				}
			}else if(Input.touchCount==0) {
				start = false;
			}
		}else if(Input.GetMouseButton(0) && GUIUtility.hotControl==0 && !uiController.IsHandleByUI()){

			
			initScreenPosition = Camera.main.WorldToScreenPoint(currWp.transform.position);
			angle = Mathf.Rad2Deg*Mathf.Atan2(Input.mousePosition.x-initScreenPosition.x, Input.mousePosition.y-initScreenPosition.y);	
	
			if (angle>-180 && angle<=-90) {
				angle = 180;
			}else if ( angle>-90 && angle<=0) {
				angle	= 0;
			}
	
			currWp.transform.eulerAngles = new Vector3(0, 0, 90-angle);
			start=true;

			autoShootStart = StageList.StageStart;
		}else if(Input.GetMouseButtonUp(0)){
			start = false;
		}
		
		//射擊
		if (StageList.StageStart && ((isAutoShoot && autoShootStart) || start)) {
			if(timer>=interval){
				timer = 0.0f;
				Shoot();

			}
		}
		
		//準心與子彈的逃避(可說為視覺特效...)
		if(timer>=0.2f && !midArrow.gameObject.renderer.enabled){
			midArrow.gameObject.renderer.enabled = true;
		}
		timer+=Time.deltaTime;
	}
	/// <summary>
	/// Clones each active template at its current pose, so every arrow leaves along the bow's aim.
	/// </summary>
	private void Shoot(){
		if(upArrow!=null && upArrow.gameObject.active){
			upArrow2 = Instantiate(upArrow, upArrow.transform.position, upArrow.transform.rotation) as Arrow;
			upArrow2.gameObject.renderer.enabled = true;
			upArrow2.Shoot();
		}
		if(downArrow!=null && downArrow.gameObject.active){
			downArrow2 = Instantiate(downArrow, downArrow.transform.position, downArrow.transform.rotation) as Arrow;
			downArrow2.gameObject.renderer.enabled = true;
			downArrow2.Shoot();
		}
		midArrow2 = Instantiate(midArrow, midArrow.transform.position, midArrow.transform.rotation) as Arrow;
		midArrow2.gameObject.renderer.enabled = true;
		midArrow2.Shoot();
		midArrow.gameObject.renderer.enabled = false;
		
		musicManager.PlaySound(MusicManager.GAME_BOW_SHOOT, 0.3f);     
	}
}
