// The Customs scene as the engine would load it: the shop for wheels, helmets and the bike's colour
// (CustomsController), a preview bike, the lists with their focus links, the buy menu, the counters
// and the background level (level 0 of pack 0, not played).
using UnityEngine;

public static class CustomsScene
{
	const int Wheels = 10, Helmets = 8;

	public static void Build()
	{
		GameObject root = new GameObject("CustomsController");
		root.AddComponent<PadController>();
		CustomsController cc = root.AddComponent<CustomsController>();
		root.AddComponent<Timer>();
		cc.statisticsCollector = root.AddComponent<StatisticsCollector>();

		cc.menuMusic = Parts.Music();
		cc.menuMusic.music.clip = Parts.Clip("menu");
		// The background: level 0 of pack 0, built but not played.
		cc.levelController = Parts.Level(null, null);
		cc.levelController.game = false;

		// The preview bike: wheels, body and helmet sprites set by CustomPlayer.
		GameObject bike = Parts.Node("Bike", null, 0, 1);
		cc.bike = bike.AddComponent<CustomPlayer>();
		cc.bike.body = Parts.Node("Body", bike.transform).AddComponent<SpriteRenderer>();
		cc.bike.frontWheel = Parts.Node("FrontWheel", bike.transform, 0.8f, -0.5f).AddComponent<SpriteRenderer>();
		cc.bike.backWheel = Parts.Node("BackWheel", bike.transform, -0.8f, -0.5f).AddComponent<SpriteRenderer>();
		cc.bike.helmet = Parts.Node("Helmet", bike.transform, 0, 1).AddComponent<SpriteRenderer>();

		cc.loadingScreen = Parts.Label("Loading", null, "Loading...").gameObject;
		cc.loadingScreen.SetActive(false);

		// The shop's UI with NGUI's UICamera (the submit key), shown by the controller's Start.
		Transform ui = Parts.Node("CustomsPanel", null).transform;
		cc.curtomsPanel = ui.gameObject;
		ui.gameObject.AddComponent<UICamera>();
		cc.curtomsPanel.SetActive(false);
		Counter("Tickets", ui, true, false);
		Counter("Secrets", ui, false, true);

		GameObject wheelsTab = Parts.TextButton("WheelsSelect", ui, "Wheels", cc, "WheelsSelect").gameObject;
		GameObject helmetTab = Parts.TextButton("HelmetSelect", ui, "Helmets", cc, "HelmetSelect").gameObject;
		GameObject colorTab = Parts.TextButton("ColorSelect", ui, "Color", cc, "ColorSelect").gameObject;
		cc.defaultBtn = wheelsTab;

		GameObject select = Parts.TextButton("SelectButton", ui, "Select", cc, "Select").gameObject;
		select.SetActive(false);
		cc.selectbtn = select.GetComponent<UILabel>();
		cc.errorStatus = Parts.Label("ErrorStatus", ui, "");
		cc.errorStatus.gameObject.SetActive(false);

		cc.buyMenu = Parts.Node("BuyMenu", ui);
		cc.buyMenu.SetActive(false);
		cc.ticketPriceLabel = Parts.Label("TicketPrice", cc.buyMenu.transform, "");
		cc.secretPriceLabel = Parts.Label("SecretPrice", cc.buyMenu.transform, "");
		GameObject buySecrets = Parts.TextButton("BuyWithSecrets", cc.buyMenu.transform, "Buy with secrets", cc, "BuyWithSecrets").gameObject;
		GameObject buyTickets = Parts.TextButton("BuyWithTickets", cc.buyMenu.transform, "Buy with tickets", cc, "BuyWithTickets").gameObject;
		cc.animators = new Animator[] { Parts.Node("TicketsBought", ui).AddComponent<Animator>(), Parts.Node("SecretsBought", ui).AddComponent<Animator>() };
		cc.animators[0].enabled = cc.animators[1].enabled = false;

		// The lists: shop items in a clipped vertical scroll view, 100 units apart.
		cc.wheelitems = new ShopItem[Wheels];
		cc.helmetitems = new ShopItem[Helmets];
		GameObject wheels = List("WheelsPanel", ui, "WheelItem", "Wheel", 1, cc.wheelitems, cc, true, wheelsTab, select);
		GameObject helmets = List("HelmetsPanel", ui, "HelmetItem", "h", 0, cc.helmetitems, cc, false, wheelsTab, select);
		cc.stupidFuckingBicthes = new GameObject[] { cc.wheelitems[0].gameObject, cc.helmetitems[0].gameObject };

		GameObject colors = Parts.Node("ColorContent", ui);
		colors.SetActive(false);
		GameObject slider = Parts.Node("ColorSlider", colors.transform);
		cc.colorSlider = slider.AddComponent<UISlider>();
		cc.colorSlider.onChange.Add(new EventDelegate(cc, "ColorChanged"));
		cc.content = new GameObject[] { wheels, helmets, colors };

		// Focus links: the tabs in a row; the default button's up and down are set by the tabs.
		cc.defaultBtnBinder = Bind(wheelsTab, wheelsTab, wheelsTab, colorTab, helmetTab);
		Bind(helmetTab, wheelsTab, wheelsTab, wheelsTab, colorTab);
		Bind(colorTab, wheelsTab, slider, helmetTab, wheelsTab);
		Bind(slider, colorTab, select, slider, slider).isSlider = true;
		Bind(select, wheelsTab, wheelsTab, wheelsTab, buySecrets);
		Bind(buySecrets, wheelsTab, wheelsTab, wheelsTab, buyTickets);
		Bind(buyTickets, wheelsTab, wheelsTab, buySecrets, wheelsTab);
	}

	static GameObject List(string name, Transform ui, string itemName, string sprite, int first, ShopItem[] items, CustomsController cc, bool wheels, GameObject left, GameObject right)
	{
		GameObject panel = Parts.Node(name, ui, -300, 0);
		panel.SetActive(false);
		panel.AddComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
		panel.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		for (int i = 0; i < items.Length; i++)
		{
			GameObject go = Parts.Node(itemName + i, panel.transform, 0, -100 * i);
			ShopItem item = items[i] = go.AddComponent<ShopItem>();
			item.itemID = i;
			item.spriteName = sprite + (i + first);
			item.ticketPrice = 10 * i;
			item.secretPrice = i;
			go.AddComponent<UISprite>().spriteName = item.spriteName;
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "Clicked"));
			item.locker = Parts.Node("Lock", go.transform);
			item.locker.AddComponent<UISprite>().spriteName = "lock";
			// Up and down are worked out by the binder from the item's place in the list.
			pelsaNiaKeyBinder b = Bind(go, go, go, left, right);
			b.isItemOfVertScrollView = true;
			b.wheels = wheels;
			b.customsController = cc;
		}
		return panel;
	}

	static void Counter(string name, Transform parent, bool ticket, bool secret)
	{
		StarCounterSelectMenu counter = Parts.Label(name, parent, "").gameObject.AddComponent<StarCounterSelectMenu>();
		counter.ticket = ticket;
		counter.secret = secret;
	}

	static pelsaNiaKeyBinder Bind(GameObject go, GameObject up, GameObject down, GameObject left, GameObject right)
	{
		pelsaNiaKeyBinder b = go.AddComponent<pelsaNiaKeyBinder>();
		b.onUp = up;
		b.onDown = down;
		b.onLeft = left;
		b.onRight = right;
		return b;
	}
}
