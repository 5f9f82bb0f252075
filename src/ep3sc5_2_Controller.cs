/*
 * Runs the boiler scene. Start reads the ingredient flags from the shared game manager to tint the
 * steam and bubbles sprites. observePot answers taps with a dialogue chosen by progress.
 * eventInvoked handles inventory events for fire, water, the three ingredients and "char". Most
 * actions show a dialogue and attach a one-shot handler to the text manager's DialogShowComplete
 * event, so the follow-up (fade, animation, state check) runs once the player finishes reading.
 * Ingredients are accepted only when both boilerFired and boilerWatered are set. Setting all three
 * p- flags sets poitonReady, which unlocks the "char" and fire_water branches.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
public class ep3sc5_2_Controller : ep3VisitedScene
{
	public AudioSource mixPot;
	public AudioSource potReady;
	public AudioSource firePotAu;
	public AudioSource waterPotAu;
	public GameObject dow;
	public GameObject dow_pot;
	public SpriteRenderer steamRend;
	public SpriteRenderer bublesRend;
	public Dialogues boiler;
	public Dialogues boilerMix;
	public Dialogues boilerMixError;
	public Dialogues woodsCoal;
	public InteractionItem fire;
	public InteractionItem fireLight;
	public InteractionItem steam;
	public InteractionItem bubles;
	public GameObject magicLight;
	public Animator steamAnim;
	public GameObject fireWatrerrAnim;
	/// <summary>
	/// Target tint for steam and bubbles in 0–255 units, not the 0–1 units Color uses. Start seeds
	/// it, the ingredient and water branches move it, and magicLightAnim fades the sprites toward
	/// it.
	/// </summary>
	private float r;
	private float g;
	private float b;
	private Color lastcolor;

	private void Start()
	{
		base.chekVisit();
		// Each channel starts at 255, and only flags already set lower it, so returning to the
		// scene restores the tint reached earlier. With all three flags the tint is (180, 5, 205),
		// which the division below turns into about (0.706, 0.020, 0.804).
		r = 255f;
		g = 255f;
		b = 255f;
		if (MYGameManager.instance.chekStateForKey("p-3"))
		{
			r = 180f;
		}
		if (MYGameManager.instance.chekStateForKey("p-2"))
		{
			b = 205f;
		}
		if (MYGameManager.instance.chekStateForKey("p-1"))
		{
			g = 5f;
		}
		lastcolor = new Color(r / 255f, g / 255f, b / 255f);
		steamRend.color = lastcolor;
		bublesRend.color = lastcolor;
	}

	private void Update()
	{
	}

	public void observeBookPoe()
	{
		MYGameManager.instance.setStateForKey("find_3", true);
	}

	public void observePot()
	{
		// Branches are tested in priority order. The coal branch comes first because in this file
		// fire_water is set only after poitonReady, and that later branch would otherwise catch
		// it.
		if (MYGameManager.instance.chekStateForKey("fire_water") && !MYGameManager.instance.chekStateForKey("coalGet"))
		{
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(woodsCoal, "0");
			// coalGet is set only when the silent pick-up succeeds, so a failed pick-up lets this
			// branch run again on the next tap.
			if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3coal"))
			{
				MYGameManager.instance.setStateForKey("coalGet", true);
			}
		}
		else if (MYGameManager.instance.chekStateForKey("poitonReady"))
		{
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "4");
		}
		else if (MYGameManager.instance.chekStateForKey("receptGet"))
		{
			if (MYGameManager.instance.chekStateForKey("p-3"))
			{
			}
			if (MYGameManager.instance.chekStateForKey("p-2"))
			{
			}
			if (MYGameManager.instance.chekStateForKey("p-1"))
			{
			}
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boiler, "3");
		}
		else if (MYGameManager.instance.chekStateForKey("find_4"))
		{
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boiler, "2");
		}
		else if (MYGameManager.instance.chekStateForKey("find_2"))
		{
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boiler, "1");
		}
		else
		{
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boiler, "0");
		}
	}

	public void OnEnable()
	{
		base.OnEnable();
	}

	private void OnDisable()
	{
		base.OnDisable();
	}

	/// <summary>
	/// Each event name is tested in its own if, not else-if, so one call can run several blocks.
	/// </summary>
	public override void eventInvoked(string eventName)
	{
		Debug.Log(eventName);
		if (eventName == "char")
		{
			// Filling needs e3charEmpty in the inventory. Without receptGet it stops with the
			// generic mix error; with it, the dialogue depends on whether the potion is ready.
			if (MYGameManager.instance.inventory.itemsContains("e3charEmpty"))
			{
				if (!MYGameManager.instance.chekStateForKey("receptGet"))
				{
					MYGameManager.instance.textManager.ShowErrorMixMessage();
					return;
				}
				if (!MYGameManager.instance.chekStateForKey("poitonReady"))
				{
					MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMixError, "3");
				}
				else
				{
					MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "5");
					// afterchar runs when dialogue "5" ends; it sets poitonUse and starts the pot
					// animation.
					MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterchar);
				}
			}
			else
			{
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMixError, "2");
			}
		}
		// An ingredient before "receptGet" shows the mix error; "char" and "hairCowle" show
		// their own.
		if ((eventName == "socks" || eventName == "horseshoe" || eventName == "hair") && !MYGameManager.instance.chekStateForKey("receptGet"))
		{
			MYGameManager.instance.textManager.ShowErrorMixMessage();
		}

		if (eventName == "hairCowle")
		{
			if (!MYGameManager.instance.chekStateForKey("hairCowleGet") && MYGameManager.instance.chekStateForKey("receptGet"))
			{
				MYGameManager.instance.replicas.activateReplicaNumber(1);
				if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3hairCowle"))
				{
					MYGameManager.instance.setStateForKey("hairCowleGet", true);
				}
			}
			else
			{
				MYGameManager.instance.textManager.ShowErrorMixMessage();
			}
		}
		if (eventName == "socks")
		{
			// chekFired shows its own error dialogue when it returns false, so nothing else is
			// shown here on failure.
			if (this.chekFired())
			{
				MYGameManager.instance.setStateForKey("p-3", true);
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "3");
				MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterMIX);
				// Only the target channel changes here; the sprites keep their colour until
				// afterMIX starts the fade after the dialogue. changeColor with zero deltas only
				// keeps each channel inside 5–255; for example, r = 180 gives a delta of 0.
				r = 180f;
				this.changeColor(0f, 0f, 0f);
				MYGameManager.instance.inventory.removeItemForName("e3socks");
			}
		}
		if (eventName == "horseshoe")
		{
			if (this.chekFired())
			{
				MYGameManager.instance.setStateForKey("p-1", true);
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "1");
				MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterMIX);
				g = 5f;
				this.changeColor(0f, 0f, 0f);
				MYGameManager.instance.inventory.removeItemForName("e3horseshoe");
			}
		}
		if (eventName == "hair")
		{
			if (this.chekFired())
			{
				b = 205f;
				MYGameManager.instance.setStateForKey("p-2", true);
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "2");
				MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterMIX);
				this.changeColor(0f, 0f, 0f);
				MYGameManager.instance.inventory.removeItemForName("e3hairCowle");
			}
		}
		// The boilerFired guard makes lighting a one-time action; later "fire" events do nothing
		// in this method.
		if (eventName == "fire" && !MYGameManager.instance.chekStateForKey("boilerFired"))
		{
			this.firePotAu.Play();
			MYGameManager.instance.setStateForKey("boilerFired", true);
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(woodsCoal, "1");
			MYGameManager.instance.textManager.DialogShowComplete.AddListener(makeFire);
			fire.ChangeActiveState(true);
			fireLight.ChangeActiveState(true);
		}
		if (eventName == "water")
		{
			// The full item is swapped for the empty one before any branch, so every "water" event
			// uses it up whatever the boiler state.
			MYGameManager.instance.inventory.removeItemForName("e3charFull");
			MYGameManager.instance.inventory.pickInventoryItemSilence("e3charEmpty", true);
			if (!MYGameManager.instance.chekStateForKey("boilerWatered"))
			{
				this.waterPotAu.Play();
				MYGameManager.instance.setStateForKey("boilerWatered", true);
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "0");
				MYGameManager.instance.textManager.DialogShowComplete.AddListener(makeWater);
			}
			else
			{
				if (MYGameManager.instance.chekStateForKey("boilerFired"))
				{
					if (!MYGameManager.instance.chekStateForKey("poitonReady"))
					{
						this.waterPotAu.Play();
						MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "0");
						MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterMIX);
						// Adds 75 to each channel, capped at 255. From (180, 5, 205) the deltas
						// are 75, 75 and 50, giving (255, 80, 255), which afterMIX then fades to.
						// The p- flags stay set.
						this.changeColor(75f, 75f, 75f);
					}
					else if (!MYGameManager.instance.chekStateForKey("fire_water"))
					{
						// Reached only after poitonReady. The fire_water flag makes observePot
						// hand out the coal, and the fire_water coroutine switches the fire and
						// bubbles off.
						MYGameManager.instance.setStateForKey("fire_water", true);
						MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(woodsCoal, "2");
						MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterFire_water);
					}
				}
				else
				{
					// Water without fire shows the mix dialogue again, and makeWater turns on
					// steam only if fire has been lit by then.
					MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "0");
					MYGameManager.instance.textManager.DialogShowComplete.AddListener(makeWater);
				}
			}
		}
	}

	/// <summary>
	/// Runs at the end of every colour fade. The potion becomes ready only once all three
	/// ingredient flags are set, in any order.
	/// </summary>
	private void chekAllIngred()
	{
		if (MYGameManager.instance.chekStateForKey("p-3") && MYGameManager.instance.chekStateForKey("p-2") && MYGameManager.instance.chekStateForKey("p-1"))
		{
			MYGameManager.instance.setStateForKey("poitonReady", true);
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "4");
			potReady.Play();
		}
	}

	/// <summary>
	/// Fire is checked before water, so a boiler with neither reports the missing fire first. The
	/// error dialogue is a side effect, so callers show nothing more on false.
	/// </summary>
	private bool chekFired()
	{
		bool result;
		if (!MYGameManager.instance.chekStateForKey("boilerFired"))
		{
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMixError, "1");
			result = false;
		}
		else if (!MYGameManager.instance.chekStateForKey("boilerWatered"))
		{
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMixError, "0");
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	private void afterFire_water()
	{
		// Each handler attached to DialogShowComplete removes itself first. That event is shared
		// by all dialogues, and a listener left attached would run again at the end of every later
		// dialogue.
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterFire_water);
		StartCoroutine(fire_water());
	}

	private void afterMIX()
	{
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterMIX);
		StartCoroutine(magicLightAnim());
	}

	private void makeWater()
	{
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(makeWater);
		chekWatFire();
	}

	private void makeFire()
	{
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(makeFire);
		chekWatFire();
	}

	/// <summary>
	/// Called after both the fire and the water dialogues, so steam and bubbles appear once both
	/// flags are set, whichever order they came in.
	/// </summary>
	private void chekWatFire()
	{
		if (MYGameManager.instance.chekStateForKey("boilerWatered") && MYGameManager.instance.chekStateForKey("boilerFired"))
		{
			steam.ChangeActiveState(true);
			bubles.ChangeActiveState(true);
		}
	}

	private void fireOff()
	{
		fire.ChangeActiveState(false);
		fireLight.ChangeActiveState(false);
	}

	private IEnumerator magicLightAnim()
	{
		// Deltas are taken in 0–255 units from the steam sprite's current colour, then divided by
		// 10 steps and by 255 to give a per-step change in Color units. From r = 255 to a target
		// of 180 this is (180 − 255) / 10 / 255 ≈ −0.0294 per step, ending near 0.706.
		float dr = this.r - steamRend.color.r * 255f;
		float dg = this.g - steamRend.color.g * 255f;
		float db = this.b - steamRend.color.b * 255f;
		dr = dr / 10f / 255f;
		dg = dg / 10f / 255f;
		db = db / 10f / 255f;
		int i = 0;
		magicLight.SetActive(true);
		mixPot.Play();
		// Ten steps 0.1 s apart give a fade of about one second. The bubbles copy the steam colour
		// each step, so both end on the same tint.
		while (i < 10)
		{
			float nr = steamRend.color.r + dr;
			float ng = steamRend.color.g + dg;
			float nb = steamRend.color.b + db;
			Color novColor = new Color(nr, ng, nb);
			steamRend.color = novColor;
			bublesRend.color = novColor;
			yield return new WaitForSeconds(0.1f);
			i++;
		}
		magicLight.SetActive(false);
		chekAllIngred();
		yield break;
	}

	/// <summary>
	/// Moves r, g and b by the given amounts, each limited by changeOneCOl so the channel stays
	/// within 5–255.
	/// </summary>
	private void changeColor(float nr, float ng, float nb)
	{
		this.r += changeOneCOl(this.r, nr);
		this.g += changeOneCOl(this.g, ng);
		this.b += changeOneCOl(this.b, nb);
		string c = this.r.ToString() + " " + this.g.ToString() + " " + this.b.ToString();
		Debug.Log("rgb " + c);
	}

	/// <summary>
	/// Returns the delta to add, not the new value. For 200 + 75 the sum exceeds 255, so it returns
	/// 55; for 10 + (−20) the sum falls below 5, so it returns −5; sums in range return nov
	/// unchanged.
	/// </summary>
	private float changeOneCOl(float old, float nov)
	{
		float c = nov;
		if (old + nov > 255f)
		{
			c = 255f - old;
		}
		if (old + nov < 5f)
		{
			c = 5f - old;
		}
		Debug.Log("rgb delta" + c.ToString());
		return c;
	}

	private IEnumerator fire_water()
	{
		// screenIsFree stays false while fireWatrerrAnim is shown for 1.1 s and is then set back
		// to true. The fire and bubbles items stay off afterwards.
		fire.ChangeActiveState(false);
		bubles.ChangeActiveState(false);
		MYGameManager.instance.screenIsFree = false;
		fireWatrerrAnim.SetActive(true);
		yield return new WaitForSeconds(1.1f);
		fireWatrerrAnim.SetActive(false);
		MYGameManager.instance.screenIsFree = true;
		yield break;
	}

	private void afterchar()
	{
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterchar);
		// poitonUse is set before the animation starts, so the flag holds even while the pot
		// animation is still playing.
		MYGameManager.instance.setStateForKey("poitonUse", true);
		StartCoroutine(bulbul());
	}

	private IEnumerator bulbul()
	{
		// Swaps dow for dow_pot and holds screenIsFree false for 1.1 s before dialogue "6";
		// afterBulbul swaps the two objects back when that dialogue ends.
		this.dow.SetActive(false);
		this.dow_pot.SetActive(true);
		MYGameManager.instance.screenIsFree = false;
		yield return new WaitForSeconds(1.1f);
		MYGameManager.instance.screenIsFree = true;
		MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boilerMix, "6");
		MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterBulbul);
		yield break;
	}

	private void afterBulbul()
	{
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterBulbul);
		this.dow.SetActive(true);
		this.dow_pot.SetActive(false);
	}
}
