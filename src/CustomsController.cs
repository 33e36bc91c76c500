/*
 * Runs the bike customisation menu. Start loads the saved wheels, helmet and colour through
 * StatisticsCollector, applies them to the preview bike, subscribes to item notifications and sets
 * each shop item's lock state. Update turns keyboard and gamepad input into focus moves between
 * pelsaNiaKeyBinder neighbours or into a synthetic OnClick. The tab methods set the shared state
 * field, which decides whether notifications, Select and the two buy methods act on wheels,
 * helmets or colour. A notification only previews a part and records itemID and spriteName, while
 * Select or a purchase saves it, and GoToMainMenu saves time and prefs before leaving.
 */
using UnityEngine;

public class CustomsController : MonoBehaviour {

	public GameObject curtomsPanel;
	public MusicController menuMusic;
	public PolygonTester levelController;
	public GameObject loadingScreen;
	public StatisticsCollector statisticsCollector;
	public CustomPlayer bike;
	public UILabel selectbtn;
	public GameObject[] content;
	public GameObject buyMenu;
	public UILabel ticketPriceLabel;
	public UILabel secretPriceLabel;
	public ShopItem[] wheelitems;
	public ShopItem[] helmetitems;
	public UISlider colorSlider;
	public UILabel errorStatus;
	public Animator[] animators; 
	public GameObject defaultBtn;
	public pelsaNiaKeyBinder  defaultBtnBinder;
	/// <summary>
	/// Element 0 becomes the default button's up/down neighbour on the wheels tab, and element 1 on
	/// the helmets tab.
	/// </summary>
	public GameObject[] stupidFuckingBicthes;

	private PadController padC;
	/// <summary>
	/// Index into wheelitems or helmetitems taken from the last notification, and -1 until one
	/// arrives; the buy methods index those arrays with it directly.
	/// </summary>
	private int itemID = -1;
	/// <summary>
	/// This and secretPrice are set only by OnLockedItemSelected.
	/// </summary>
	private int ticketPrice = -1;
	private int secretPrice = -1;
	/// <summary>
	/// The committed choice, as opposed to the previewed spriteName. OnItemSelected compares the
	/// two to decide whether to offer Select, and Start overwrites these defaults with the saved
	/// values.
	/// </summary>
	private string currentWheels = "Wheel1";
	private string currentHelmet = "h0";
	private Timer mtimer;
	//state == 1 wheels, state == 2 helmets. state == 3 colors
	private int state = 0;
	/// <summary>
	/// Last previewed sprite, null until the first item notification; Select and the buy methods
	/// skip saving while it is null.
	/// </summary>
	private string spriteName = null;
	private float currentColor = 0;
	/// <summary>
	/// Slider value that is pending until Select runs in state 3; only then is it copied into
	/// currentColor and saved.
	/// </summary>
	private float tempColor = 0;

	/// <summary>
	/// -1 means no button has focus yet, so the first directional input only focuses defaultBtn
	/// instead of moving.
	/// </summary>
	private int currentBtnSelected = -1;


	// Use this for initialization
	void Awake () {
		padC = gameObject.GetComponent<PadController>();
		// Loading prefs in Awake has them in place before any Start runs, including this class's
		// own Start, which reads the saved parts.
		Singleton<pelsaNiaPlayerPrefs>.Instance.LoadPrefs();
	}
	void Start () {
		GoogleAnalytics.LogScreen("Customs menu");
		curtomsPanel.SetActive(true);
		menuMusic.TurnOnOff(StatisticsCollector.isMusicEnabled ());
		levelController.LoadLevel (0, 0);

		mtimer  = gameObject.GetComponent<Timer>();
		currentWheels = StatisticsCollector.getWheelsSprite();
		currentHelmet = StatisticsCollector.getHelmetSprite();
		currentColor = StatisticsCollector.getBikeColor();
		colorSlider.value = currentColor;
		// The same wheel sprite is passed for both wheel arguments.
		bike.setParts(currentWheels, currentWheels, currentHelmet, currentColor);

		// Notifications are delivered to methods with these exact names, so renaming
		// OnItemSelected or OnLockedItemSelected breaks delivery.
		NotificationCenter.DefaultCenter.AddObserver (this, "OnItemSelected");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnLockedItemSelected");


		for (int i = 0; i < wheelitems.Length; i++) {
			bool locked = StatisticsCollector.getWheel(i);
			wheelitems[i].SetUp(locked);
		}

		for (int i = 0; i < helmetitems.Length; i++) {
			bool locked = StatisticsCollector.getHelmet(i);
			helmetitems[i].SetUp(locked);
		}

	}
	
	void Update () {

		// Direction codes passed to selectKey: 0 left, 1 right, 2 up, 3 down. Each branch returns,
		// so at most one action happens per frame.
		if(Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A)){
			selectKey(0);
			return;
		}
		
		if(Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D)){

			selectKey(1);

			return;
		}
		
		if(Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W)){
			
			selectKey(2);

			return;
		}
		
		if(Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S)){

			selectKey (3);

			return;
		}

		if(Input.GetKeyUp(KeyCode.Escape) ){
			
			GoToMainMenu(); 

			return;
		}

		//CONTROLLER
			
		int numofpads = padC.PadCount();
		// Pad input is considered only when at least one connected pad is known to PadController.
		bool anyknown = false;

		for(int i = 0; i < numofpads; i++) {						
			anyknown |= padC.KnownPad(i);			
		}

		if ( numofpads > 0 && anyknown  ) {

			if(padC.isPressed(ControllerButtons.LEFT) || padC.isAnalogPressedLeft(ControllerAnalogs.LEFTX)){
				
				selectKey(0);

				return;
			}
			
			if(padC.isPressed(ControllerButtons.RIGHT) || padC.isAnalogPressedRight(ControllerAnalogs.LEFTX)){
				
				selectKey(1);
				
				return;
			}
			
			if(padC.isPressed(ControllerButtons.UP) || padC.isAnalogPressedTop(ControllerAnalogs.LEFTY)){
				
				selectKey(2);

				return;
			}
			
			if(padC.isPressed(ControllerButtons.DOWN) || padC.isAnalogPressedBottom(ControllerAnalogs.LEFTY)){

				selectKey (3);

				return;
			}
			
			if(padC.isPressed(ControllerButtons.BUTA) ){
				
				// When nothing has focus, the first A press focuses defaultBtn instead of clicking
				// it.
				if(currentBtnSelected == -1){

					selectKey(0);

					return;

				}

				pressKey();

				return;

			}
			
			if(Input.GetKeyUp(KeyCode.Escape) || (padC.isPressed(ControllerButtons.BUTB) ) ){
				
				GoToMainMenu(); 				

				return;
			}

			

		}
	}

	void selectKey (int direction){

		// Forces the controller scheme. With nothing focused, it focuses defaultBtn. Otherwise it
		// asks the focused object's pelsaNiaKeyBinder for its neighbour in that direction. If
		// focus has been lost, it resets to -1, so the next input refocuses defaultBtn.
		if (UICamera.currentScheme != UICamera.ControlScheme.Controller) {
			
			UICamera.currentScheme = UICamera.ControlScheme.Controller;
			
		}
		
		if(currentBtnSelected == -1){
			
			currentBtnSelected = 0;

			UICamera.selectedObject = defaultBtn;
			
		}else{
			
			if(UICamera.selectedObject != null){
				
				// Moves focus along the pelsaNiaKeyBinder graph; a selected object without that
				// component would throw here.
				UICamera.selectedObject = UICamera.selectedObject.GetComponent<pelsaNiaKeyBinder>().getNext(direction);

			}else{
				
				currentBtnSelected = -1;
				
			}
			
		}				


	}

	void pressKey(){

		// Sends OnClick to the focused object as if it had been clicked, which lets the pad A
		// button drive the same handlers as a mouse click.
		if (UICamera.selectedObject != null) {
			
			UICamera.Notify(UICamera.selectedObject, "OnClick", null);
			
		} else {
			
			currentBtnSelected = -1;
			
		}


	}

	public void OnItemSelected (NotificationCenter.Notification data) {   
		errorStatus.gameObject.SetActive(false);
		selectbtn.gameObject.SetActive(false);
		buyMenu.SetActive(false);
		// The notification must carry an int "itemID" and a string "spriteName", or these casts
		// throw.
		itemID = (int)data.data["itemID"];
		spriteName = (string)data.data ["spriteName"];
		// In wheels state the wheels are previewed, and in any other state the helmet. Select is
		// offered only if the part differs from the committed one, so picking the already equipped
		// "Wheel1" leaves the button hidden.
		if(state == 1){
			bike.setWheels(spriteName);
			if(currentWheels != spriteName){
				selectbtn.text = "Select";
				selectbtn.gameObject.SetActive(true);
			}
		}else{
			bike.setHelmet(spriteName);
			if(currentHelmet != spriteName){
				selectbtn.text = "Select";
				selectbtn.gameObject.SetActive(true);
			}
		}
		print ("item:"+itemID);
	}
	
	public void OnLockedItemSelected (NotificationCenter.Notification data) {   
		selectbtn.gameObject.SetActive(false);
		errorStatus.gameObject.SetActive(false);
		itemID = (int)data.data["itemID"];
		ticketPrice = (int)data.data["ticketPrice"];
		secretPrice = (int)data.data["secretPrice"];
		spriteName = (string)data.data["spriteName"];
		// Concatenating string.Empty turns the int prices into label text.
		ticketPriceLabel.text = ticketPrice+string.Empty;
		secretPriceLabel.text = secretPrice+string.Empty;
		buyMenu.SetActive(true);
		if(state == 1){
			bike.setWheels(spriteName);
		}else{
			bike.setHelmet(spriteName);
		}
		print ("item:"+itemID+" price ticket:"+ticketPrice+" price secret:"+secretPrice);
	}
	
	public void WheelsSelect (){

		// Points the default button's up/down at the wheel list and restores the bike to the
		// committed parts, which discards any unsaved preview or colour. It then shows only
		// content[0].
		defaultBtnBinder.onUp = stupidFuckingBicthes[0];
		defaultBtnBinder.onDown = stupidFuckingBicthes[0];
		defaultBtnBinder.isItemAboveBelowScrollView = true;

		bike.setParts(currentWheels, currentWheels, currentHelmet, currentColor);
		errorStatus.gameObject.SetActive(false);
		selectbtn.gameObject.SetActive(false);
		buyMenu.SetActive(false);
		state = 1;
		content[1].SetActive(false);
		content[2].SetActive(false);
		content[0].SetActive(true);
	}
	
	public void HelmetSelect (){


		// Same as WheelsSelect, but for helmets: neighbour element 1, state 2 and content[1].
		defaultBtnBinder.onUp = stupidFuckingBicthes[1];
		defaultBtnBinder.onDown = stupidFuckingBicthes[1];
		defaultBtnBinder.isItemAboveBelowScrollView = true;

		bike.setParts(currentWheels, currentWheels, currentHelmet, currentColor);
		errorStatus.gameObject.SetActive(false);
		selectbtn.gameObject.SetActive(false);
		buyMenu.SetActive(false);
		state = 2;
		content[0].SetActive(false);
		content[2].SetActive(false);
		content[1].SetActive(true);
	}
	
	public void ColorSelect (){

		// The colour tab has no scroll list, so up/down from the default button loop back to
		// itself.
		defaultBtnBinder.onUp = defaultBtn;
		defaultBtnBinder.onDown = defaultBtn;
		defaultBtnBinder.isItemAboveBelowScrollView = false;

		bike.setParts(currentWheels, currentWheels, currentHelmet, currentColor);
		errorStatus.gameObject.SetActive(false);
		selectbtn.gameObject.SetActive(false);
		buyMenu.SetActive(false);
		state = 3;
		content[0].SetActive(false);
		content[1].SetActive(false);
		content[2].SetActive(true);


	}
	
	public void ColorChanged(){ 
		print ("color:"+colorSlider.value); 
		// Previews only; the colour is saved when Select runs while state is 3, and switching tabs
		// restores currentColor on the bike.
		tempColor = colorSlider.value;
		bike.setColor(tempColor);
		selectbtn.text = "Apply";
		selectbtn.gameObject.SetActive(true);
	}
	
	public void Select (){
		selectbtn.gameObject.SetActive(false);
		// With state still 0, before any tab is opened, nothing is committed, though the button is
		// hidden.
		switch(state){
		case 1// wheels
			:
			if(spriteName != null)StatisticsCollector.saveWheelsSprite(spriteName);
			currentWheels = spriteName;
			break;
		case 2:  //helmets
			if(spriteName != null)StatisticsCollector.saveHelmetSprite(spriteName);
			currentHelmet = spriteName;
			break;
		case 3:  //colors

			StatisticsCollector.saveBikeColor(tempColor);
			currentColor = tempColor;
			break;
		default:break;
		}
	}
	
	public void BuyWithTickets (){
		GoogleAnalytics.LogEvent("Stats", "Button", "BuyWithTickets");
		// On success the item is unlocked, the tickets are deducted and the purchase is recorded.
		// The part is then equipped and saved at once, without a separate Select. A balance of 80
		// against a price of 100 shows the error instead.
		if(StatisticsCollector.getUserTicketsStatic()>=ticketPrice){
			errorStatus.gameObject.SetActive(false);
			buyMenu.SetActive(false);
			if(state == 1){
				wheelitems[itemID].Unlock();
				StatisticsCollector.removeTickets(ticketPrice);
				StatisticsCollector.buyWheel(itemID);
				if(spriteName != null)StatisticsCollector.saveWheelsSprite(spriteName);
				currentWheels = spriteName;
			}else{
				helmetitems[itemID].Unlock();
				StatisticsCollector.removeTickets(ticketPrice);
				StatisticsCollector.buyHelmet(itemID);
				if(spriteName != null)StatisticsCollector.saveHelmetSprite(spriteName);
				currentHelmet = spriteName;
			}
			// Posts CheckStars after a purchase, then plays the ticket-purchase animator.
			NotificationCenter.DefaultCenter.PostNotification(this, "CheckStars");
			animators[0].enabled = true;
		}else{
			errorStatus.text = "[ff0000]Not enought tickets[-]\nplay tournament to earn more";
			errorStatus.gameObject.SetActive(true);
		}
		
	}
	
	public void BuyWithSecrets (){
		GoogleAnalytics.LogEvent("Stats", "Button", "BuyWithSecrets");
		// Mirrors BuyWithTickets but checks and spends secrets, and plays animators[1].
		if(StatisticsCollector.getSecrets()>=secretPrice){
			errorStatus.gameObject.SetActive(false);
			buyMenu.SetActive(false);
			if(state == 1){
				wheelitems[itemID].Unlock();
				StatisticsCollector.removeSecrets(secretPrice);
				StatisticsCollector.buyWheel(itemID);
				if(spriteName != null)StatisticsCollector.saveWheelsSprite(spriteName);
				currentWheels = spriteName;
			}else{
				helmetitems[itemID].Unlock();
				StatisticsCollector.removeSecrets(secretPrice);
				StatisticsCollector.buyHelmet(itemID);
				if(spriteName != null)StatisticsCollector.saveHelmetSprite(spriteName);
				currentHelmet = spriteName;
			}
			NotificationCenter.DefaultCenter.PostNotification(this, "CheckStars");
			animators[1].enabled = true;
		}else{
			errorStatus.text = "[ff0000]Not enought secrets[-]\nplay game to earn more";
			errorStatus.gameObject.SetActive(true);
		}
		
	}

	public void GoToMainMenu () {
		// The in-game time and prefs are saved before the async scene load starts.
		menuMusic.TurnOnOff (false);		
		loadingScreen.SetActive (true);
		statisticsCollector.saveInGameTime (mtimer.inGameTime);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs ();
		Application.LoadLevelAsync (GlobalVar.SCENE_MAIN_MENU);
	}

}
