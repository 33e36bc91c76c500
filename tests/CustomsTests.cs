// The Customs scene (buying a part) and the focus and pad rules its navigation rests on.
using System.IO;
using UnityEngine;
using Xunit;

public class CustomsTests
{
	[Fact]
	public void BuyingALockedWheelWithSecretsIsRefusedWhenShortAndSavesThePartWhenEnough()
	{
		string dir = TestScene.Load("Customs");
		// With the starting balance too short, BuyWithSecrets shows ErrorStatus and leaves
		// WheelItem3 locked.
		TestScene.Run("click WheelsSelect", "click WheelItem3", "click BuyWithSecrets");
		Assert.True(Program.Find("ErrorStatus").activeSelf);
		Assert.True(TestScene.Get<ShopItem>("WheelItem3").isLocked());

		// After saveCoinsSecrets 0 5 the same purchase goes through: a frame later the item is
		// unlocked, the buy menu is closed and the Secrets label shows 2 left.
		TestScene.Run("call CustomsController saveCoinsSecrets 0 5", "click BuyWithSecrets", "frames 1");
		Assert.False(TestScene.Get<ShopItem>("WheelItem3").isLocked());
		Assert.False(Program.Find("BuyMenu").activeSelf);
		Assert.Equal("2", TestScene.Get<UILabel>("Secrets").text);
		string saves = File.ReadAllText(Path.Combine(dir, "saves.json"));
		// WheelItem3 is saved as bought under stat_w_pr3 and, as the current wheel, under the name
		// Wheel4.
		Assert.Contains("\"stat_w_pr3\":1", saves);
		Assert.Contains("\"stat_w_cur\":\"Wheel4\"", saves);
		Assert.Contains("\"stat_secretsCount\":2", saves);
	}

	[Fact]
	public void VerticalListsWrapAtTheirEndsAndScrollThePanel()
	{
		TestScene.Load("Customs");
		// The three moves leave WheelItem9, the last wheel item, selected.
		TestScene.Run("click WheelsSelect", "tap RightArrow", "tap DownArrow", "tap UpArrow");
		Assert.Equal("WheelItem9", UICamera.selectedObject.name);
		// Two hundred frames let the panel scroll to show that item, settling its local y at 900.
		TestScene.Run("frames 200");
		Assert.Equal(900f, Program.Find("WheelsPanel").transform.localPosition.y, 1);
		// Down from the last item wraps to the first.
		TestScene.Run("tap DownArrow");
		Assert.Equal("WheelItem0", UICamera.selectedObject.name);

		TestScene.Run("click HelmetSelect", "frames 1");
		// Direction 2 from the first helmet item gives HelmetItem7 and direction 3 from
		// HelmetItem7 gives the first, so these links wrap the helmet list too.
		Assert.Equal("HelmetItem7", TestScene.Get<pelsaNiaKeyBinder>("HelmetItem0").getNext(2).name);
		Assert.Equal("HelmetItem0", TestScene.Get<pelsaNiaKeyBinder>("HelmetItem7").getNext(3).name);
	}

	[Fact]
	public void AnInactiveNeighbourIsSkippedThroughItsOwnLinks()
	{
		TestScene.Load("Customs");
		TestScene.Run("click WheelsSelect", "frames 1");
		pelsaNiaKeyBinder item = TestScene.Get<pelsaNiaKeyBinder>("WheelItem2");
		// Select and the buy menu are hidden: right passes through them back to the default button.
		Assert.Equal("WheelsSelect", item.getNext(1).name);
		// Clicking WheelItem2 opens its buy menu, so the same step right now stops on
		// BuyWithSecrets.
		TestScene.Run("click WheelItem2");
		Assert.Equal("BuyWithSecrets", item.getNext(1).name);
	}

	// Return, NGUI's submit key, clicks the focused object: the default tab opens its list, a locked wheel its buy menu.
	[Fact]
	public void ReturnClicksTheFocusedObject()
	{
		TestScene.Load("Customs");
		TestScene.Run("tap DownArrow", "tap Return");
		Assert.True(TestScene.Active("WheelsPanel"));
		TestScene.Run("tap DownArrow", "tap DownArrow", "tap Return");
		Assert.True(TestScene.Active("BuyMenu"));
		// The buy menu opened by Return shows this wheel's ticket price, 10.
		Assert.Equal("10", TestScene.Text("TicketPrice"));
	}

	/// <summary>
	/// Builds a fresh scene with one reported pad and a PadController; the single Frame gives it
	/// its Start, which PlayerLoop.Frame calls before the frame's first FixedUpdate.
	/// </summary>
	static PadController Pad()
	{
		TestScene.Fresh();
		Input.AddJoystick("XBOX 360 For Windows");
		PadController pad = new GameObject("Pad").AddComponent<PadController>();
		PlayerLoop.Frame();
		return pad;
	}

	[Fact]
	public void PadButtonsArePressedOnlyOnTheFrameTheyGoDown()
	{
		PadController pad = Pad();
		// Button 0 of pad 1 is read as BUTA.
		Input.SetButton("joystick 1 button 0", true);
		PlayerLoop.Frame();
		Assert.True(pad.isPressed(ControllerButtons.BUTA));
		// Still held on the next frame: isPressed is false again while isDown stays true.
		PlayerLoop.Frame();
		Assert.False(pad.isPressed(ControllerButtons.BUTA));
		Assert.True(pad.isDown(ControllerButtons.BUTA));
	}

	// Names past the fourth, such as stale entries of replugged pads, are not read.
	[Fact]
	public void OnlyTheFirstFourReportedPadsAreRead()
	{
		PadController pad = Pad();
		// Four more names on top of the one Pad added make five; PadCount stops at four and the
		// first pad is still read.
		for (int i = 0; i < 4; i++)
			Input.AddJoystick("XBOX 360 For Windows");
		Input.SetButton("joystick 1 button 0", true);
		TestScene.Run(1);
		Assert.Equal(4, pad.PadCount());
		Assert.True(pad.isPressed(ControllerButtons.BUTA));
	}

	[Fact]
	public void SticksHaveADeadZoneAndReportTheirReleaseOnce()
	{
		PadController pad = Pad();
		// 0.15 lies inside the dead zone and reads as 0; 0.25 lies outside it and passes through
		// unchanged.
		Input.SetAxis("1_X axis", 0.15f);
		PlayerLoop.Frame();
		Assert.Equal(0f, pad.getAnalog(ControllerAnalogs.LEFTX));
		Input.SetAxis("1_X axis", 0.25f);
		PlayerLoop.Frame();
		Assert.Equal(0.25f, pad.getAnalog(ControllerAnalogs.LEFTX));
		// A stick held past the dead zone does not count as pressed; the press is reported when it
		// falls back inside.
		Assert.False(pad.isAnalogPressedRight(ControllerAnalogs.LEFTX));
		Assert.False(pad.isAnalogPressedLeft(ControllerAnalogs.LEFTX));

		Input.SetAxis("1_X axis", 0.1f);
		PlayerLoop.Frame();
		Assert.True(pad.isAnalogPressedRight(ControllerAnalogs.LEFTX));
		Assert.False(pad.isAnalogPressedLeft(ControllerAnalogs.LEFTX));
		// Asked again in the same frame it is false, so the release is reported only once.
		Assert.False(pad.isAnalogPressedRight(ControllerAnalogs.LEFTX));
	}
}
