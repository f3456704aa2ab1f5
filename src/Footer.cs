/*
 * Footer buttons open one panel prefab at a time, tracked in `popup`, or hand off to the shop,
 * tutorial and energy singletons. `ReHint` recomputes the red-dot badges for blacksmith, skill,
 * talent and equipment. It reads saved progress from PlayerPrefs and prices from
 * `EnergyCount.Instance.configUI`. Each badge is switched off first, then switched on only if an
 * affordable action is found.
 */
using System;
using UnityEngine;

public class Footer : MonoBehaviour
{
	/// <summary>
	/// Holds the panel created by the last footer button; each open method destroys it before
	/// loading a new prefab, so this component keeps at most one such panel alive.
	/// </summary>
	public GameObject popup;
	public GameObject equipmentHint;
	public GameObject blacksmithHint;
	public GameObject skillHint;
	public GameObject talentHint;

	// Use this for initialization
	void Start ()
	{
		// Runs once on scene start so badges reflect saved progress before any button is pressed.
		ReHint ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void Equipment ()
	{
		// Unity's overloaded null check also treats an already destroyed object as null, so
		// pressing the same button twice is handled.
		if (popup != null) {
			Destroy (popup);
		}
		popup = Instantiate (Resources.Load ("Popup/Equipment")) as GameObject;
		Debug.Log ("5555555555555555555555555555555555555");
		// The tutorial step is advanced here and in Blacksmith and Skill, but not in Inventory or
		// Talent.
		MMTutorial.Instance.FinishCur_Touch ();

	}

	public void Inventory ()
	{
		if (popup != null) {
			Destroy (popup);
		}
		popup = Instantiate (Resources.Load ("Popup/Inventory")) as GameObject;
	}

	public void Blacksmith ()
	{
		if (popup != null) {
			Destroy (popup);
		}
		popup = Instantiate (Resources.Load ("Popup/Blacksmith")) as GameObject;
		MMTutorial.Instance.FinishCur_Touch ();

	}

	public void Skill ()
	{
		if (popup != null) {
			Destroy (popup);
		}
		popup = Instantiate (Resources.Load ("Popup/Skill")) as GameObject;
		MMTutorial.Instance.FinishCur_Touch ();

	}

	public void Talent ()
	{
		if (popup != null) {
			Destroy (popup);
		}
		popup = Instantiate (Resources.Load ("Popup/Talent")) as GameObject;
	}

	public void Shop ()
	{
		// The old panel is destroyed, but `popup` is not reassigned because the shop is a
		// persistent singleton and not instantiated here.
		if (popup != null) {
			Destroy (popup);
		}
		ShopPopup.Instance.ShowPackTab ();
	}

	public void ShopChest ()
	{
		if (popup != null) {
			Destroy (popup);
		}
		ShopPopup.Instance.ShowChestTab ();
	}

	public void ComingSoon ()
	{
		ThongBao.Instance.ShowInfo (LanguageManager.GetText ("ComingSoon"));
	}

	public void AddGold ()
	{
		ShopPopup.Instance.ShowGoldTab ();
	}

	public void AddGem ()
	{
		ShopPopup.Instance.ShowGemTab ();
	}

	public void AddEnergy ()
	{		
		EnergyCount.Instance.BuyEnergy ();
	}

	/// <summary>
	/// Open panels refresh their own hints first; the footer badges below are evaluated
	/// independently and may each be skipped if their reference is unassigned.
	/// </summary>
	public void ReHint ()
	{
		if (BlacksmithPopup.Instance != null) {
			BlacksmithPopup.Instance.ReHint ();
		}
		if (SkillPopup.Instance != null) {
			SkillPopup.Instance.ReHint ();
		}
		if (TalentPopup.Instance != null) {
			TalentPopup.Instance.ReHint ();
		}
		if (blacksmithHint != null) {
			blacksmithHint.SetActive (false);
			// Checks six slots, with the level defaulting to 1 when unsaved, and stops at the
			// first affordable one. For example, steel price 3, gold price 50 and slot level 2
			// need 8 steel and 200 gold, plus a hero level above 2.
			for (int i = 0; i < 6; i++) {
				int slotLevel = PlayerPrefs.GetInt (Config.CURRENT_HERO + "SlotLevel" + i, 1);

				int price = 2 + EnergyCount.Instance.configUI.priceBlacksmithSteel * slotLevel;
				int priceGold = 100 + EnergyCount.Instance.configUI.priceBlacksmithGold * slotLevel;


				if (Config.STEEL >= price && Config.GOLD >= priceGold && (Config.GetLevelHero () > slotLevel)) {
					blacksmithHint.SetActive (true);
					break;
				}
			}
		}


		if (skillHint != null) {
			skillHint.SetActive (false);
			// Four skills, where index 3 uses base 1000 and its own price factor and the others
			// use base 500, so skill level 2 at factor 100 costs 1200 or 700 gold.
			for (int i = 0; i < 4; i++) {
				int skillLevel = PlayerPrefs.GetInt (Config.CURRENT_HERO + "SkilLevel" + i, 1);
				if (i == 3) {
					int priceGold = 1000 + EnergyCount.Instance.configUI.priceSkillUtilGold * skillLevel;
					if (Config.GOLD >= priceGold && (Config.GetLevelHero () > skillLevel)) {
						skillHint.SetActive (true);
						break;
					}
				} else {

					int priceGold = 500 + EnergyCount.Instance.configUI.priceSkillGold * skillLevel;
					if (Config.GOLD >= priceGold && (Config.GetLevelHero () > skillLevel)) {
						skillHint.SetActive (true);
						break;
					}
				}
			}
		}

		if (talentHint != null) {
			talentHint.SetActive (false);
			// Nine talents, with -1 marking a talent never saved.
			int[] TalentLevel = new int[9];
			for (int i = 0; i < TalentLevel.Length; i++) {
				TalentLevel [i] = PlayerPrefs.GetInt (Config.CURRENT_HERO + "TalentLevel" + i, -1);
			}
			// Walks the unlock tree: a missing talent becomes 0, meaning learnable, only when its
			// prerequisite has a level above 0. Talent 0 leads to 1 and 2, 1 to 3 and 4, 2 to 4
			// and 5, 3 and 4 to 6, 4 and 5 to 7, and 6 or 7 to 8. Talents left at -1 fail the `>=
			// 0` test further down.
			if (TalentLevel [0] == -1) {
				TalentLevel [0] = 0;
			}
			if (TalentLevel [0] > 0) {
				if (TalentLevel [1] == -1) {
					TalentLevel [1] = 0;
				}
				if (TalentLevel [1] > 0) {
					if (TalentLevel [3] == -1) {
						TalentLevel [3] = 0;
					}
					if (TalentLevel [3] > 0) {
						if (TalentLevel [6] == -1) {
							TalentLevel [6] = 0;
						}
						if (TalentLevel [6] > 0) {
							if (TalentLevel [8] == -1) {
								TalentLevel [8] = 0;
							}
						}
					}
					if (TalentLevel [4] == -1) {
						TalentLevel [4] = 0;
					}
					if (TalentLevel [4] > 0) {
						if (TalentLevel [6] == -1) {
							TalentLevel [6] = 0;
						}
						if (TalentLevel [6] > 0) {
							if (TalentLevel [8] == -1) {
								TalentLevel [8] = 0;
							}
						}
						if (TalentLevel [7] == -1) {
							TalentLevel [7] = 0;
						}
						if (TalentLevel [7] > 0) {
							if (TalentLevel [8] == -1) {
								TalentLevel [8] = 0;
							}
						}
					}
				}
				if (TalentLevel [2] == -1) {
					TalentLevel [2] = 0;
				}
				if (TalentLevel [2] > 0) {
					if (TalentLevel [4] == -1) {
						TalentLevel [4] = 0;
					}
					if (TalentLevel [4] > 0) {
						if (TalentLevel [6] == -1) {
							TalentLevel [6] = 0;
						}
						if (TalentLevel [6] > 0) {
							if (TalentLevel [8] == -1) {
								TalentLevel [8] = 0;
							}
						}
						if (TalentLevel [7] == -1) {
							TalentLevel [7] = 0;
						}
						if (TalentLevel [7] > 0) {
							if (TalentLevel [8] == -1) {
								TalentLevel [8] = 0;
							}
						}
					}
					if (TalentLevel [5] == -1) {
						TalentLevel [5] = 0;
					}
					if (TalentLevel [5] > 0) {
						if (TalentLevel [7] == -1) {
							TalentLevel [7] = 0;
						}
						if (TalentLevel [7] > 0) {
							if (TalentLevel [8] == -1) {
								TalentLevel [8] = 0;
							}
						}
					}
				}
			}
			int currentLevel = Config.GetLevelHero ();
			// Two points per level above 1, so level 6 gives 10. Only positive talent levels are
			// subtracted, so the -1 markers never add points back.
			int totalPoint = (currentLevel - 1) * 2;
			for (int i = 0; i < TalentLevel.Length; i++) {
				if (TalentLevel [i] > 0) {
					totalPoint -= TalentLevel [i];
				}
			}
			if (totalPoint > 0) {
				// The first talent that is affordable, allowed by the hero level and below level
				// 10 lights the badge. The hero-level gates are 5, 10, 10, 15, 15, 15, 20, 20 and
				// 25. For example, talent level 3 at price factor 20 costs 160 gold.
				if (Config.GOLD >= 100 + EnergyCount.Instance.configUI.priceTalenGold * TalentLevel [0] && Config.GetLevelHero () >= 5 && TalentLevel [0] >= 0 && TalentLevel [0] < 10) {
					talentHint.SetActive (true);
				} else if (Config.GOLD >= 100 + EnergyCount.Instance.configUI.priceTalenGold * TalentLevel [1] && Config.GetLevelHero () >= 10 && TalentLevel [1] >= 0 && TalentLevel [1] < 10) {
					talentHint.SetActive (true);
				} else if (Config.GOLD >= 100 + EnergyCount.Instance.configUI.priceTalenGold * TalentLevel [2] && Config.GetLevelHero () >= 10 && TalentLevel [2] >= 0 && TalentLevel [2] < 10) {
					talentHint.SetActive (true);
				} else if (Config.GOLD >= 100 + EnergyCount.Instance.configUI.priceTalenGold * TalentLevel [3] && Config.GetLevelHero () >= 15 && TalentLevel [3] >= 0 && TalentLevel [3] < 10) {
					talentHint.SetActive (true);
				} else if (Config.GOLD >= 100 + EnergyCount.Instance.configUI.priceTalenGold * TalentLevel [4] && Config.GetLevelHero () >= 15 && TalentLevel [4] >= 0 && TalentLevel [4] < 10) {
					talentHint.SetActive (true);
				} else if (Config.GOLD >= 100 + EnergyCount.Instance.configUI.priceTalenGold * TalentLevel [5] && Config.GetLevelHero () >= 15 && TalentLevel [5] >= 0 && TalentLevel [5] < 10) {
					talentHint.SetActive (true);
				} else if (Config.GOLD >= 100 + EnergyCount.Instance.configUI.priceTalenGold * TalentLevel [6] && Config.GetLevelHero () >= 20 && TalentLevel [6] >= 0 && TalentLevel [6] < 10) {
					talentHint.SetActive (true);
				} else if (Config.GOLD >= 100 + EnergyCount.Instance.configUI.priceTalenGold * TalentLevel [7] && Config.GetLevelHero () >= 20 && TalentLevel [7] >= 0 && TalentLevel [7] < 10) {
					talentHint.SetActive (true);
				} else if (Config.GOLD >= 100 + EnergyCount.Instance.configUI.priceTalenGold * TalentLevel [8] && Config.GetLevelHero () >= 25 && TalentLevel [8] >= 0 && TalentLevel [8] < 10) {
					talentHint.SetActive (true);
				}
			}
		}

		if (equipmentHint != null) {
			equipmentHint.SetActive (false);
			// Indexed by item slot minus one; when nothing is saved all six entries stay null, so
			// every owned item counts as filling an empty slot.
			Item[] equipmentsBeforeLoading = new Item[6];
			string equipJson = PlayerPrefs.GetString (Config.CURRENT_HERO + "Equiped", string.Empty);
			if (!equipJson.Equals (string.Empty)) {
				equipmentsBeforeLoading = JsonHelper.FromJsonWrapped<Item> (equipJson);
			}
			string chest = Resources.Load<TextAsset> ("data/chest").text;
			// Owned items come from the "Equipment" key, falling back to the bundled `data/chest`
			// asset when the key is absent.
			string json = PlayerPrefs.GetString ("Equipment", chest);
			Item[] itemsHas = JsonHelper.FromJsonWrapped<Item> (json);
			if (itemsHas != null && itemsHas.Length > 0) {
				for (int i = 0; i < itemsHas.Length; i++) {
					ItemPrototype currentItem = itemsHas [i].itemPrototype;
					Item equipItem = equipmentsBeforeLoading [currentItem.slot - 1];
					if (equipItem != null && equipItem.prototypeId != 0) {
						ItemPrototype equipItemPrototype = equipItem.itemPrototype;
						// Stats are compared in a fixed order: hp, attack, armor, armorpierce,
						// critical, criticalblock. The first nonzero difference decides, so an
						// owned item with more hp wins even if its attack is lower.
						float sub = 0;
						sub = currentItem.hp - equipItemPrototype.hp;
						if (sub == 0) {
							sub = currentItem.attack - equipItemPrototype.attack;
						}
						if (sub == 0) {
							sub = currentItem.armor - equipItemPrototype.armor;
						}
						if (sub == 0) {
							sub = currentItem.armorpierce - equipItemPrototype.armorpierce;
						}
						if (sub == 0) {
							sub = currentItem.critical - equipItemPrototype.critical;
						}
						if (sub == 0) {
							sub = currentItem.criticalblock - equipItemPrototype.criticalblock;
						}
						if (sub > 0) {
							equipmentHint.SetActive (true);
							
						}
					} else {
						// Any owned item whose slot is empty lights the badge.
						equipmentHint.SetActive (true);
					}
				}
			}
			// A merge upgrade is looked for only when no better or slot-filling item was found.
			if (!equipmentHint.activeSelf) {
				int total = 0;
				for (int i = 0; i < equipmentsBeforeLoading.Length; i++) {
					Item equipItem = equipmentsBeforeLoading [i];

					if (equipItem != null && equipItem.prototypeId != 0) {
						// The count restarts for each equipped item, and only owned copies with
						// the same prototype and rank are counted.
						total = 0;
						for (int k = 0; k < itemsHas.Length; k++) {
							if (equipItem.prototypeId == itemsHas [k].prototypeId && equipItem.rank == itemsHas [k].rank) {
								total++;
							}
							// Counting stops once the needed copies are found. With
							// MAX_UNIT_TO_UPGRADE at 3, two matching owned copies plus the
							// equipped one are enough.
							if (total >= EnergyCount.Instance.configUI.MAX_UNIT_TO_UPGRADE - 1) {
								break;
							}
						}
						if (total >= EnergyCount.Instance.configUI.MAX_UNIT_TO_UPGRADE - 1) {
							// A temporary next-rank item is built only to read its `upgradeprice`
							// through `itemPrototype`; it is never saved.
							Item newEquipItem = new Item ();
							newEquipItem.prototypeId = equipItem.prototypeId;
							newEquipItem.rank = equipItem.rank + 1;
							var equipItemPrototypeNew = newEquipItem.itemPrototype;
							if (Config.GOLD >= equipItemPrototypeNew.upgradeprice) {
								equipmentHint.SetActive (true);
								break;
							}
						}
					}

				}
			}
		}
	}
}
