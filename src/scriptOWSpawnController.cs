/*
 * Fills the overworld with random encounters at fixed spawn points. Once the backpack flag is set,
 * Generate gathers each tagged marker's tile-centred position, intensity and province into
 * parallel arrays and destroys the markers. It then rolls every free point for a battle tamer, a
 * backpack of items, a trader, a monster egg, a punkin or an aloe. A filled point stays taken
 * until the picked-up object calls Consume with its position, which frees it for the next
 * Generate. ValidateMonsterPool separately logs suspect entries in validMonsters.
 */
using UnityEngine;

public class scriptOWSpawnController : MonoBehaviour {
	public GameObject global;
	public GameObject worldLoader;
	/// <summary>
	/// When set, every point is filled on each Generate whatever the roll or its free state, and
	/// the story-flag checks for tamers, traders and eggs are skipped.
	/// </summary>
	public bool debugFill;
	/// <summary>
	/// Chance out of ten for a free point to spawn: Random.Range(0, 10) returns 0 to 9, so 10
	/// always passes, while 3 passes on rolls 0 to 3, four times in ten.
	/// </summary>
	public int inTenRate = 10;

	/// <summary>
	/// locations, intensities, provinces and spotConsumed are parallel arrays indexed by spawn
	/// point and built on the first Generate.
	/// </summary>
	private Vector3[] locations;
	private int[] intensities;
	private string[] provinces;
	/// <summary>
	/// true means the point is empty and may receive a spawn; it starts true, becomes false when
	/// something spawns there, and Consume sets it back.
	/// </summary>
	public bool[] spotConsumed;

	/// <summary>
	/// Item id pools for backpacks: intensity 0 uses the first two entries of itemsA, intensity 1
	/// uses itemsB and intensity 2 uses itemsC.
	/// </summary>
	public int[] itemsA;
	public int[] itemsB;
	public int[] itemsC;

	/// <summary>
	/// Monster ids drawn from for tamer parties, trades and eggs.
	/// </summary>
	public int[] validMonsters;
	public GameObject tamerSpawn;
	public GameObject tamerPack;
	public GameObject tamerTrade;
	public GameObject monsterEgg;
	public GameObject monsterStockpile;
	public GameObject punkin;
	public GameObject aloe;

	/// <summary>
	/// Sprite sets that a tamer's or trader's animations are picked from.
	/// </summary>
	public Sprite[] npcSet0;
	public Sprite[] npcSet1;
	public Sprite[] npcSet2;
	public Sprite[] npcSet3;
	public Sprite[] npcSet4;
	public Sprite[] npcSet5;
	public Sprite[] npcSet6;
	public string namesKey;

	/// <summary>
	/// Generates each pool entry and logs its index, not its id, when element 2 parses below 2 or
	/// element 9 is empty; float.Parse throws if element 2 is not numeric.
	/// </summary>
	public void ValidateMonsterPool()
	{
		for(int i = 0; i < validMonsters.Length; i++)
		{
			string[] validTest = global.GetComponent<scriptMonsters>().GenerateEnemy(validMonsters[i], 1, string.Empty);
			if(float.Parse(validTest[2]) < 2)
			{
				Debug.Log("Bad monster HP:" + i.ToString());
			}

			if(validTest[9].Length < 1)
			{
				Debug.Log("Bad monster ATKs:" + i.ToString());
			}
		}
	}

	/// <summary>
	/// Frees the first point whose stored position equals pos under Vector3's approximate ==, so
	/// callers must pass the position the object was spawned at. An unknown position, or no
	/// gathered points, does nothing.
	/// </summary>
	public void Consume(Vector3 pos)
	{
		if(locations != null && locations.Length > 0)
		{
			for(int i = 0; i < locations.Length; i++)
			{
				if(locations[i] == pos)
				{
					spotConsumed[i] = true;
					break;
				}
			}
		}
	}

	public void Generate()
	{
		// Nothing is gathered or spawned until the flagGotBackpack event is set.
		if(@global.GetComponent<scriptEventBools>().GetValue("flagGotBackpack"))
		{
			//Obtain locations from OW scene
			if(locations == null || locations.Length < 0)
			{
				//Find all spawn points
				GameObject[] spawnObjects = GameObject.FindGameObjectsWithTag("OWSpawnPoint");

				//Create array threads
				locations = new Vector3[spawnObjects.Length];
				intensities = new int[spawnObjects.Length];
				provinces = new string[spawnObjects.Length];
				spotConsumed = new bool[spawnObjects.Length];

				//Populate the threads based upon the found objects
				for(int i = 0; i < spawnObjects.Length; i++)
				{
					scriptOWSpawn objInfo = spawnObjects[i].GetComponent<scriptOWSpawn>();

					// Snaps to the centre of the tile under the marker: x 3.7 becomes 3.5 and x
					// -0.2 becomes -0.5, while z is kept as is.
					locations[i] = new Vector3(Mathf.FloorToInt(spawnObjects[i].transform.position.x) + 0.5f, Mathf.FloorToInt(spawnObjects[i].transform.position.y) + 0.5f, spawnObjects[i].transform.position.z);
					intensities[i] = objInfo.intensity;
					provinces[i] = objInfo.province;
					// Every point starts free.
					spotConsumed[i] = true;

					// Markers are removed once read, so later calls work from the stored arrays.
					Destroy(spawnObjects[i].gameObject);
				}
			}

			//Set the OW based upon the threads
			for(int i = 0; i < locations.Length; i++)
			{
				// Only free points are rolled unless debugFill is set; a point where nothing
				// spawns stays free for the next call.
				if((Random.Range(0, 10) <= inTenRate && spotConsumed[i]) || debugFill)
				{
					// Picks one of seven outcomes, 0 to 6, with equal odds. Several outcomes also
					// need a story flag or a second roll, so passing the chance roll does not
					// guarantee a spawn.
					int sceneRoll = Random.Range(0, 7);

					GameObject spawnedObj = null;
					bool wasSpawned = false;
					string itemStr = string.Empty;

					switch(sceneRoll)
					{
					case 0: //@@ Tamer Battle
						// Battle tamers need the flagBethMeet event unless debugFill is set.
						if(@global.GetComponent<scriptEventBools>().GetValue("flagBethMeet") || debugFill)
						{
							spawnedObj = Instantiate(tamerSpawn, locations[i], Quaternion.identity) as GameObject;
							spawnedObj.name = "npcBattleTamer";

							//animations
							switch(Random.Range(0, 6))
							{
							case 0:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet0;
								break;
							case 1:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet1;
								break;
							case 2:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet2;
								break;
							case 3:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet3;
								break;
							case 4:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet4;
								break;
							case 5:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet5;
								break;
							case 6:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet6;
								break;
							default:
								break;
							}

							// Party size is 3 unless the point's intensity changes it. The integer
							// Random.Range excludes its upper bound, so intensity 1 gives 4 or 5
							// monsters and intensity 2 gives 5 or 6.
							int[] battleMonsters = new int[3];
							switch(intensities[i])
							{
							case 1:
								battleMonsters = new int[Random.Range(4, 6)];
								break;
							case 2:
								battleMonsters = new int[Random.Range(5, 7)];
								break;
							case 3:
								battleMonsters = new int[Random.Range(7, 8)];
								break;
							default:
								break;
							}
							string[] monVariances = new string[battleMonsters.Length];
							for(int m = 0; m < battleMonsters.Length; m++)
							{
								battleMonsters[m] = validMonsters[Random.Range(0, validMonsters.Length - 1)];
								// Each slot gets a random pool monster and one of the variant
								// letters v, b, w, r or u.
								switch(Random.Range(0, 5))
								{
								case 0:
									monVariances[m] = "v";
									break;
								case 1:
									monVariances[m] = "b";
									break;
								case 2:
									monVariances[m] = "w";
									break;
								case 3:
									monVariances[m] = "r";
									break;
								case 4:
									monVariances[m] = "u";
									break;
								case 5:
									monVariances[m] = string.Empty;
									break;
								default:
									break;
								}
							}

							//levels
							int[] monLevels = new int[battleMonsters.Length];
							// Sums the levels of the player's current party so the tamer's levels
							// scale with it.
							int[] currParty = global.GetComponent<scriptMonsters>().party;
							int pAvgLvl = 0;
							for(int p = 0; p < currParty.Length; p++)
							{
								pAvgLvl += global.GetComponent<scriptMonsters>().InstanceToLvl(currParty[p]);
							}

							//NaN Reset
							if(pAvgLvl < 1 || currParty.Length < 1)
							{
								// An empty party or a total below 1 uses base level 1, which also
								// avoids dividing by zero.
								pAvgLvl = 1;
							}
							else
							{
								// Integer division: levels 10, 12 and 15 sum to 37, and 37 / 3
								// gives 12.
								pAvgLvl /= currParty.Length;
							}

							for(int l = 0; l < monLevels.Length; l++)
							{
								// The float Random.Range includes both ends; with base 12 at
								// intensity 2, the factor 0.5 to 0.9 gives 6 to 10.8, which rounds
								// up to 6 to 11.
								switch(intensities[i])
								{
								case 0:
									monLevels[l] = Mathf.CeilToInt(pAvgLvl * Random.Range(0.2f, 0.5f));
									break;
								case 1:
									monLevels[l] = Mathf.CeilToInt(pAvgLvl * Random.Range(0.4f, 0.8f));
									break;
								case 2:
									monLevels[l] = Mathf.CeilToInt(pAvgLvl * Random.Range(0.5f, 0.9f));
									break;
								case 3:
									monLevels[l] = Mathf.CeilToInt(pAvgLvl * Random.Range(0.7f, 1.0f));
									break;
								default:
									break;
								}

								// Intensities outside 0 to 3 leave the level at 0; this raises it
								// to 1.
								if(monLevels[l] < 1)
									monLevels[l] = 1;
							}

							//palettes
							string[] monPalettes = new string[battleMonsters.Length];
							for(int a = 0; a < monPalettes.Length; a++)
							{
								// Picks any entry of the shared palette list and stores it as a
								// string.
								monPalettes[a] = global.GetComponent<scriptMonsters>().palettes[Random.Range(0, global.GetComponent<scriptMonsters>().palettes.Length)].ToString();
							}

							//names
							string[] monNames = new string[battleMonsters.Length];
							for(int n = 0; n < monNames.Length; n++)
							{
								monNames[n] = global.GetComponent<scriptMonsters>().GetRandomMonsterName();
							}

							//battleitems
							string[,] monItems = new string[0, 0];
							// Only the first row of the 2 by 2 item table is filled, with values
							// chosen by intensity; intensity 0 or any other value leaves an empty
							// 0 by 0 table.
							switch(intensities[i])
							{
							case 1:
								monItems = new string[2, 2];
								monItems[0, 0] = "1";
								monItems[0, 1] = "2";
								break;
							case 2:
								monItems = new string[2, 2];
								monItems[0, 0] = "2";
								monItems[0, 1] = "2";
								break;
							case 3:
								monItems = new string[2, 2];
								monItems[0, 0] = "2";
								monItems[0, 1] = "3";
								break;
							default:
								break;
							}

							//loot
							int[] defLootId = new int[1];
							// Loot is a single -1 entry, the same id the monster bag gives, in an
							// amount of 10 plus 10 per intensity level, so intensity 2 gives 30.
							defLootId[0] = -1;
							int[] defLootQ = new int[1];
							defLootQ[0] = 10 + intensities[i] * 10;
							spawnedObj.GetComponent<scriptNPCClass>().lootList = defLootId;
							spawnedObj.GetComponent<scriptNPCClass>().lootListQuantity = defLootQ;

							//Set NPC data
							spawnedObj.GetComponent<scriptNPCClass>().monsters = battleMonsters;
							spawnedObj.GetComponent<scriptNPCClass>().variants = monVariances;
							spawnedObj.GetComponent<scriptNPCClass>().lvls = monLevels;
							spawnedObj.GetComponent<scriptNPCClass>().palettes = monPalettes;
							spawnedObj.GetComponent<scriptNPCClass>().nicknames = monNames;
							spawnedObj.GetComponent<scriptNPCClass>().battleItems2 = monItems;
							// Writes into the prefab's existing battleText array, so that array
							// must already hold at least one entry.
							spawnedObj.GetComponent<scriptNPCClass>().battleText[0] = "?000191";
							spawnedObj.GetComponent<scriptNPCClass>().defeatText = "?000955";
							spawnedObj.GetComponent<scriptNPCClass>().canFightAfterChat = true;
							spawnedObj.GetComponent<scriptNPCClass>().hasChatted = true;

							wasSpawned = true;
						}
						break;
					case 1: //@@ Backpack
						// Backpacks need no story flag.
						spawnedObj = Instantiate(tamerPack, locations[i], Quaternion.identity) as GameObject;

						int[] returnList = new int[0];
						int[] returnQuan = new int[0];
						// Intensities outside 0 to 2 are rewritten to 0 in the stored array, so
						// the change persists for this point on later calls, tamer battles
						// included.
						if(intensities[i] > 2 || intensities[i] < 0)
							intensities[i] = 0;

						switch(intensities[i])
						{
						case 0:
							returnList = new int[Random.Range(2, 3)];
							returnQuan = new int[returnList.Length];

							if(returnList.Length == 2)
							{
								if(Random.Range(0, 1) == 0)
								{
									returnList[0] = (itemsA[0]);
									returnQuan[0] = (Random.Range(1, 2));
								}
								else
								{
									returnList[0] = (itemsA[1]);
									returnQuan[0] = (Random.Range(1, 2));
								}
								// The last slot is the -1 entry, with 1 to 29 of it.
								returnList[1] = (-1);
								returnQuan[1] = (Random.Range(1, 30));
							}
							else // Length should be 3
							{
								returnList[0] = (itemsA[0]);
								returnQuan[0] = (Random.Range(1, 2));

								returnList[1] = (itemsA[1]);
								returnQuan[1] = (Random.Range(1, 2));

								returnList[2] = (-1);
								returnQuan[2] = (Random.Range(1, 30));
							}
							break;
						case 1:
							// Two or three slots: all but the last get distinct random itemsB
							// entries with 1 or 2 of each, and the last is -1 with 1 to 59 of it.
							returnList = new int[Random.Range(2, 4)];
							returnQuan = new int[returnList.Length];

							for(int c = 0; c < returnList.Length - 1; c++)
							{
								// Chosen indices are recorded as text in itemStr, and each
								// character is compared with the new roll; on a repeat, c steps
								// back so the same slot is rolled again.
								int pRoll = Random.Range(0, (itemsB.Length - 1));
								bool pass = false;
								for(int ii = 0; ii < itemStr.Length; ii++)
								{
									if(itemStr[ii].ToString() == pRoll.ToString())
									{
										pass = true;
									}
								}

								if(!pass)
								{
									returnList[c] = (itemsB[pRoll]);
									returnQuan[c] = (Random.Range(1, 3));

									itemStr += pRoll;
								}
								else
								{
									c--;
								}
							}

							returnList[returnList.Length - 1] = (-1);
							returnQuan[returnList.Length - 1] = (Random.Range(1, 60));
							break;
						case 2:
							// Same scheme drawn from itemsC with three or four slots; the last is
							// -1 with 1 to 99 of it.
							returnList = new int[Random.Range(3, 5)];
							returnQuan = new int[returnList.Length];

							for(int c = 0; c < returnList.Length - 1; c++)
							{
								int pRoll = Random.Range(0, (itemsC.Length - 1));
								bool pass = false;
								for(int i2 = 0; i2 < itemStr.Length; i2++)
								{
									if(itemStr[i2].ToString() == pRoll.ToString())
									{
										pass = true;
									}
								}

								if(!pass)
								{
									returnList[c] = (itemsC[pRoll]);
									returnQuan[c] = (Random.Range(1, 3));

									itemStr += pRoll;
								}
								else
								{
									c--;
								}
							}

							returnList[returnList.Length - 1] = (-1);
							returnQuan[returnList.Length - 1] = (Random.Range(1, 100));
							break;
						default:
							break;
						}

						// scriptTamerPack hands these out in pairs by index, so both arrays are
						// built with the same length.
						spawnedObj.GetComponent<scriptTamerPack>().itemList = returnList;
						spawnedObj.GetComponent<scriptTamerPack>().itemQuan = returnQuan;
						wasSpawned = true;
						break;
					case 2: //@@ Trading NPC
						// Traders also need flagBethMeet unless debugFill is set.
						if(@global.GetComponent<scriptEventBools>().GetValue("flagBethMeet") || debugFill)
						{
							spawnedObj = Instantiate(tamerTrade, locations[i], Quaternion.identity) as GameObject;

							//Sprite
							switch(Random.Range(0, 6))
							{
							case 0:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet0;
								break;
							case 1:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet1;
								break;
							case 2:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet2;
								break;
							case 3:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet3;
								break;
							case 4:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet4;
								break;
							case 5:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet0;
								break;
							case 6:
								spawnedObj.GetComponent<scriptNPCClass>().animations = npcSet0;
								break;
							default:
								break;
							}

							//Monster
							spawnedObj.GetComponent<scriptNPCClass>().tradeMonId = validMonsters[Random.Range(0, validMonsters.Length - 1)];

							//Monster pal and variant
							spawnedObj.GetComponent<scriptNPCClass>().tradeMonLvl = global.GetComponent<scriptMonsters>().GetPartyAvgLvl();

							// The offered monster's id comes from the pool and its level matches
							// the party average; this picks one of five variant letters for it.
							switch(Random.Range(0, 5))
							{
								case 0:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonModifier = "v";
									break;
								case 1:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonModifier = "b";
									break;
								case 2:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonModifier = "w";
									break;
								case 3:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonModifier = "r";
									break;
								case 4:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonModifier = "u";
									break;
								default:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonModifier = "w";
									break;
							}

							//Monster name
							switch(Random.Range(0, 5))
							{
								case 0:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonName = "Mathias";
									break;
								case 1:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonName = "Roadolo";
									break;
								case 2:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonName = "Parugu";
									break;
								case 3:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonName = "Yamatoad";
									break;
								case 4:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonName = "Implord";
									break;
								default:
									spawnedObj.GetComponent<scriptNPCClass>().tradeMonName = "Zacariah";
									break;
							}

							//Monster Palette
							int maxPalette = global.GetComponent<scriptMonsters>().dPalettes.Length;
							spawnedObj.GetComponent<scriptNPCClass>().tradeMonPalId = Random.Range(0, maxPalette - 1);

							//Expectant Monster
							spawnedObj.GetComponent<scriptNPCClass>().tradeMonsterExpectId = validMonsters[Random.Range(0, validMonsters.Length - 1)];

							// The monster the trader wants in return is drawn from the pool
							// independently, so it can match the one offered.
							wasSpawned = true;
						}
						break;
					case 3: //@@ Monster Egg
						// Eggs need flagDadSave unless debugFill is set, and even then only one
						// roll in five spawns one.
						if(@global.GetComponent<scriptEventBools>().GetValue("flagDadSave") || debugFill)
						{
							if(Random.Range(0, 5) == 1)
							{
								spawnedObj = Instantiate(monsterEgg, locations[i], Quaternion.identity) as GameObject;

								spawnedObj.GetComponent<scriptItem>().monsterEggId = validMonsters[Random.Range(0, validMonsters.Length - 1)];
								string monVarStr = string.Empty;
								switch(Random.Range(0, 5))
								{
								case 0:
									monVarStr = "v";
									break;
								case 1:
									monVarStr = "b";
									break;
								case 2:
									monVarStr = "w";
									break;
								case 3:
									monVarStr = "r";
									break;
								case 4:
									monVarStr = "u";
									break;
								}
								spawnedObj.GetComponent<scriptItem>().monsterEggVar = monVarStr;
								spawnedObj.GetComponent<scriptItem>().monsterEggPal = global.GetComponent<scriptMonsters>().palettes[Random.Range(0, global.GetComponent<scriptMonsters>().palettes.Length)].ToString();

								// The guarding monster comes from the same pool and is always
								// level 1.
								spawnedObj.GetComponent<scriptItem>().protectorMonsterId = validMonsters[Random.Range(0, validMonsters.Length - 1)];
								spawnedObj.GetComponent<scriptItem>().protectorMonsterLvl = 1;

								wasSpawned = true;
							}
						}
						break;
					case 4: //MonBag
						break;
					case 5: //@@ PUNPKIN
						// The punkin and aloe prefabs are placed with no further setup.
						spawnedObj = Instantiate(punkin, locations[i], Quaternion.identity) as GameObject;
						wasSpawned = true;
						break;
					case 6: //@@ ALOE
						spawnedObj = Instantiate(aloe, locations[i], Quaternion.identity) as GameObject;
						wasSpawned = true;
						break;
					default:
						break;
					}

					//Post Processing
					if(wasSpawned)
					{
						// Marks the point taken, so later Generate calls skip it until the object
						// calls Consume with this position.
						spotConsumed[i] = false;

						// If not on the world layer, correct the live bool in the new object
						if(worldLoader.GetComponent<scriptWorldLoader>().layer != 1 && spawnedObj != null)
						{
							// The pickup scripts check live before acting, so an object set this
							// way ignores the player.
							spawnedObj.GetComponent<classObject>().SetLive(false);
						}
					}
				}
			}

			// Runs once per Generate, after all points are processed, whether or not anything
			// spawned.
			@global.GetComponent<scriptObjectLayerHandler>().Refresh();
		}
	}

	void Update () {

	}
}
