/*
 * Drives the overworld player on a one-tile grid. Each frame Update reads input and checks the
 * next tile against the world loader's pixel map and a short raycast, then glides the body toward
 * a private destination with MoveTowards; if a controlled step has not arrived before
 * destinationTimer runs out, the player snaps back to oldPosition. SetAnim fills two four-frame
 * buffers, body and legs/carry, which the end of Update plays back. It also records the facing
 * code (0 up, 1 right, 2 down, 3 left), which steers colliders, held objects, powers and
 * follow-monster commands. Trigger callbacks switch modes such as surfing, black ice, pushing,
 * boating and sub-layers. canMove is the shared gate that Free and SetCanMove reopen after
 * scripted moves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class scriptOWPlayer : MonoBehaviour
{
	/// <summary>
	/// Seeds destination with the spawn position so Update's MoveTowards has no pending move, and
	/// starts the encounter countdown at the full delay. Palette and costume ids are reset to 0,
	/// but ChangeOutfit is not called, so playerWalk keeps whatever sheet is assigned on the
	/// component when the face-down pose is loaded.
	/// </summary>
	public void Start()
	{
		this.destination = base.transform.position;
		this.battleTimer = (float)this.encounterDelay;
		this.rB = base.GetComponent<Rigidbody2D>();
		this.palletteId = 0;
		this.costumeId = 0;
		this.SetAnim("faceDown");
	}

	/// <summary>
	/// Returns the palette first and the costume second, in a fresh two-element array.
	/// </summary>
	public int[] GetOutfit()
	{
		return new int[]
		{
			this.palletteId,
			this.costumeId
		};
	}

	public int GetOutfitID()
	{
		return this.costumeId;
	}

	public int GetPaletteID()
	{
		return this.palletteId;
	}

	/// <summary>
	/// Starts the side-to-side jitter run near the end of Update. struggleBase is the local
	/// position the jitter is applied around, and t is counted down in seconds by Update until
	/// struggling clears.
	/// </summary>
	public void Struggle(float t)
	{
		this.struggling = true;
		this.struggleTimer = t;
		this.struggleBase = base.transform.localPosition;
	}

	public void SetPassive(bool v)
	{
		this.passive = v;
	}

	public void EnableWaterCover(bool t)
	{
		this.waterCover.SetActive(t);
	}

	/// <summary>
	/// Only a held object carrying scriptPickupFood is dropped; a held scriptPickupable stays in
	/// hand. Clearing holding afterwards stops SetAnim from moving the dropped object and from
	/// using carry leg frames.
	/// </summary>
	public void DropHoldingIfFruit()
	{
		if (this.holding != null && this.holding.gameObject.GetComponent<scriptPickupFood>() != null)
		{
			this.holding.gameObject.GetComponent<scriptPickupFood>().Drop();
			this.SetHolding(null, string.Empty);
		}
	}

	/// <summary>
	/// Every call clears justScout, so EndScout only returns control if nothing has toggled
	/// movement since the scout began. The HUD and its map are shown only when movement is being
	/// enabled and flagMonster7Reach is set; every other call hides both.
	/// </summary>
	public void SetCanMove(bool t)
	{
		this.canMove = t;
		this.justScout = false;
		if (this.global.GetComponent<scriptEventBools>().GetValue("flagMonster7Reach") && t)
		{
			this.global.GetComponent<scriptUIHandler>().ToggleHUDMap(true);
			this.global.GetComponent<scriptUIHandler>().ToggleHUD(true);
		}
		else
		{
			this.global.GetComponent<scriptUIHandler>().ToggleHUDMap(false);
			this.global.GetComponent<scriptUIHandler>().ToggleHUD(false);
		}
		// When control comes back and the follow monster is free, it is snapped onto the player
		// and lastLocation is reset to the current spot, so encounter spawns and later follow
		// commands start from here.
		if (t && this.fM.GetComponent<scriptFollowMonster>().GetFree())
		{
			this.lastLocation = base.transform.position;
			this.fM.transform.position = base.transform.position;
		}
	}

	/// <summary>
	/// Finds the follow monster by tag on first use and caches it. The command is skipped while the
	/// monster stands exactly on the player's position, as it does right after SetCanMove or JumpTo
	/// places it there.
	/// </summary>
	public void IssueCommand(int c, float s)
	{
		if (this.followMonster == null)
		{
			this.followMonster = GameObject.FindGameObjectWithTag("FollowMonster1");
		}
		if (this.followMonster != null && this.followMonster.transform.position != base.transform.position)
		{
			this.followMonster.GetComponent<scriptFollowMonster>().IssueCommand(c, s);
		}
	}

	public bool GetCanMove()
	{
		return this.canMove;
	}

	/// <summary>
	/// -1 is a reset value that restores walking speed 4 and clears running; any other value is
	/// used as given. The follow monster's speed is kept in step either way, so SetSpeed(2) while
	/// pushing a rock also slows the follower to 2.
	/// </summary>
	public void SetSpeed(int s)
	{
		this.playerSpeed = s;
		if (s == -1)
		{
			this.playerSpeed = 4;
			this.running = false;
		}
		this.fM.GetComponent<scriptFollowMonster>().speed = (float)this.playerSpeed;
	}

	public int GetSpeed()
	{
		return this.playerSpeed;
	}

	/// <summary>
	/// Builds a one-row generatedMonster table from GenerateEnemy before the battle screen is
	/// created at the camera. The row has 26 slots, so the generated array must have at most 26
	/// entries or the copy goes out of range; a shorter array leaves the remaining slots null.
	/// </summary>
	public void PunkinBattle(int lvl)
	{
		this.generatedMonster = new string[1, 26];
		string[] array = this.global.GetComponent<scriptMonsters>().GenerateEnemy(52, lvl, string.Empty);
		for (int i = 0; i < array.Length; i++)
		{
			this.generatedMonster[0, i] = array[i];
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.battleScreen, this.mainCamera.transform.position, Quaternion.identity);
		this.numBattles++;
	}

	/// <summary>
	/// SetAnim swaps the mark's sprite to markSprites[facing] once markOn is set, so markSprites
	/// needs an entry for each facing code 0 to 3.
	/// </summary>
	public void ToggleMark(bool t)
	{
		this.mark.SetActive(t);
		this.markOn = true;
	}

	public Texture2D GetPalette()
	{
		return this.palettes[this.palletteId];
	}

	/// <summary>
	/// The shadow is unparented before the float so it stays in place in world space while the body
	/// moves by dir. Its local offset is saved first so ShadowReset can reattach it at the same
	/// spot; ShadowReset therefore has to follow a Hop, or it restores a zero offset.
	/// </summary>
	public void Hop(Vector3 dir)
	{
		this.global.GetComponent<scriptJukebox>().PlaySFX("sfxHop");
		this.shadowPos = this.shadow.transform.localPosition;
		this.shadow.transform.parent = null;
		this.FloatTo(dir, false);
	}

	public void ShadowReset()
	{
		this.shadow.transform.parent = this.playerSprite.gameObject.transform;
		this.shadow.transform.localPosition = this.shadowPos;
	}

	/// <summary>
	/// Frame 0 of the costume's sheet, the face-down pose in SetAnim's layout, serves as the head.
	/// Costume ids outside 0 to 5, including 99, fall back to playerSet0.
	/// </summary>
	public Sprite GetHeadSprite()
	{
		Sprite result = this.playerSet0[0];
		switch (this.costumeId)
		{
		case 0:
			result = this.playerSet0[0];
			break;
		case 1:
			result = this.playerSet1[0];
			break;
		case 2:
			result = this.playerSet2[0];
			break;
		case 3:
			result = this.playerSet3[0];
			break;
		case 4:
			result = this.playerSet4[0];
			break;
		case 5:
			result = this.playerSet5[0];
			break;
		}
		return result;
	}

	/// <summary>
	/// Always frame 0 of playerLegs, whatever the costume; the beast leg set used for costume 99 is
	/// not consulted.
	/// </summary>
	public Sprite GetLegsSprite()
	{
		return this.playerLegs[0];
	}

	public Texture GetPaletteTexture()
	{
		return this.palettes[this.palletteId];
	}

	/// <summary>
	/// pal is written to the "_Palette" texture of both the body and leg renderers only when it is
	/// not -1, but it is stored in palletteId either way. cost picks the walk sheet; an id outside
	/// 0 to 5 keeps the current playerWalk. The four body frames are then reset to frame 0, the
	/// face-down pose, until the next SetAnim fills them for a direction.
	/// </summary>
	public void ChangeOutfit(int cost, int pal)
	{
		this.palletteId = pal;
		this.costumeId = cost;
		if (pal != -1)
		{
			this.playerSprite.GetComponent<Renderer>().material.SetTexture("_Palette", this.palettes[pal]);
			this.playerCarrySprite.GetComponent<Renderer>().material.SetTexture("_Palette", this.palettes[pal]);
		}
		// Keeps the leg/carry renderer exactly one sorting step under the body, the same relation
		// SetSubLayerGFX maintains, e.g. body 13 and legs 12.
		this.playerCarrySprite.GetComponent<SpriteRenderer>().sortingOrder = this.playerSprite.GetComponent<SpriteRenderer>().sortingOrder - 1;
		switch (cost)
		{
		case 0:
			this.playerWalk = this.playerSet0;
			break;
		case 1:
			this.playerWalk = this.playerSet1;
			break;
		case 2:
			this.playerWalk = this.playerSet2;
			break;
		case 3:
			this.playerWalk = this.playerSet3;
			break;
		case 4:
			this.playerWalk = this.playerSet4;
			break;
		case 5:
			this.playerWalk = this.playerSet5;
			break;
		}
		this.animBuffer[0] = this.playerWalk[0];
		this.animBuffer[1] = this.playerWalk[0];
		this.animBuffer[2] = this.playerWalk[0];
		this.animBuffer[3] = this.playerWalk[0];
	}

	/// <summary>
	/// With true, touchingSurfObj must already be set, as OnTriggerEnter2D does, because Ride is
	/// called on it. The player is aimed 50 units along the facing at speed 8, and the follow
	/// monster is held in place. destinationTimer is raised to 50 seconds so the snap-back in
	/// Update does not fire mid-ride: 50 units at 8 per second take 6.25 seconds.
	/// </summary>
	public void Surf(bool t)
	{
		if (t)
		{
			this.surfPhase = 0;
			this.surfing = true;
			this.SetSpeed(8);
			switch (this.facing)
			{
			case 0:
				this.destination = base.transform.position + new Vector3(0f, 50f, 0f);
				this.SetAnim("surfUp");
				this.touchingSurfObj.GetComponent<scriptElectricSurf>().Ride(base.gameObject);
				this.fM.GetComponent<scriptFollowMonster>().SetFree(false);
				break;
			case 1:
				this.destination = base.transform.position + new Vector3(50f, 0f, 0f);
				this.SetAnim("surfRight");
				this.touchingSurfObj.GetComponent<scriptElectricSurf>().Ride(base.gameObject);
				this.fM.GetComponent<scriptFollowMonster>().SetFree(false);
				break;
			case 2:
				this.destination = base.transform.position + new Vector3(0f, -50f, 0f);
				this.SetAnim("surfDown");
				this.touchingSurfObj.GetComponent<scriptElectricSurf>().Ride(base.gameObject);
				this.fM.GetComponent<scriptFollowMonster>().SetFree(false);
				break;
			case 3:
				this.destination = base.transform.position + new Vector3(-50f, 0f, 0f);
				this.SetAnim("surfLeft");
				this.touchingSurfObj.GetComponent<scriptElectricSurf>().Ride(base.gameObject);
				this.fM.GetComponent<scriptFollowMonster>().SetFree(false);
				break;
			}
			this.destinationTimer = 50f;
			this.destinationReached = false;
			return;
		}
		// Ending the ride brings the follower onto the player and frees it, then resets speed to
		// 4. WalkTo turns control off and aims one tile ahead, and Free at once turns it back on,
		// so Update keeps gliding to that tile with input live. The 4-second timer gives this step
		// more than the usual one second before the snap-back check.
		this.surfing = false;
		this.fM.GetComponent<scriptFollowMonster>().JumpTo(base.transform.position);
		this.fM.GetComponent<scriptFollowMonster>().SetFree(true);
		this.SetSpeed(-1);
		switch (this.facing)
		{
		case 0:
			this.WalkTo(Vector3.up, 1);
			this.Free();
			break;
		case 1:
			this.WalkTo(Vector3.right, 1);
			this.Free();
			break;
		case 2:
			this.WalkTo(Vector3.down, 1);
			this.Free();
			break;
		case 3:
			this.WalkTo(Vector3.left, 1);
			this.Free();
			break;
		}
		this.destinationTimer = 4f;
	}

	/// <summary>
	/// Turning ice on plays the sound and shows the slide effect for the current facing. It sets
	/// speed 8 directly rather than through SetSpeed, so the follower's speed is not changed here.
	/// d is stored in blackIceDir, while the slide in Update steers by facing. Turning ice off
	/// hides blackIceAnim for the facing current at that moment, restores speed 4 and resets the
	/// camera.
	/// </summary>
	private void ToggleBlackIce(bool t, int d)
	{
		if (t)
		{
			this.blackIce = true;
			this.global.GetComponent<scriptJukebox>().PlaySFX("sfxBlackIce");
			this.blackIceAnim[this.facing].SetActive(true);
			this.blackIceDir = d;
			this.playerSpeed = 8;
			return;
		}
		this.blackIce = false;
		this.blackIceAnim[this.facing].SetActive(false);
		this.playerSpeed = 4;
		this.global.GetComponent<scriptScreenEffects>().CameraReset();
	}

	/// <summary>
	/// Fills animBuffer (body) and legBuffer (legs or carry) with four frames each and records the
	/// facing. The walk-style sheets share one index layout: 0 face down, 1–4 walk down, 5 face
	/// right, 6–9 walk right, 10 face left, 11–14 walk left, 15 face up, 16–19 walk up. The checks
	/// run one after another rather than as else-ifs, so the swimming, holding and Aux1 blocks
	/// overwrite what earlier blocks wrote for the same name. A name that matches nothing leaves
	/// both buffers and facing as they were.
	/// </summary>
	public void SetAnim(string v)
	{
		if (v == "walkRight")
		{
			this.animBuffer[0] = this.playerWalk[6];
			this.animBuffer[1] = this.playerWalk[7];
			this.animBuffer[2] = this.playerWalk[8];
			this.animBuffer[3] = this.playerWalk[9];
			// Costume 99 takes its leg frames from the beast set; its body frames still come from
			// playerWalk.
			if (this.costumeId != 99)
			{
				this.legBuffer[0] = this.playerLegs[6];
				this.legBuffer[1] = this.playerLegs[7];
				this.legBuffer[2] = this.playerLegs[8];
				this.legBuffer[3] = this.playerLegs[9];
			}
			else
			{
				this.legBuffer[0] = this.playerLegsBeast[6];
				this.legBuffer[1] = this.playerLegsBeast[7];
				this.legBuffer[2] = this.playerLegsBeast[8];
				this.legBuffer[3] = this.playerLegsBeast[9];
			}
			this.facing = 1;
		}
		if (v == "walkLeft")
		{
			this.animBuffer[0] = this.playerWalk[11];
			this.animBuffer[1] = this.playerWalk[12];
			this.animBuffer[2] = this.playerWalk[13];
			this.animBuffer[3] = this.playerWalk[14];
			if (this.costumeId != 99)
			{
				this.legBuffer[0] = this.playerLegs[11];
				this.legBuffer[1] = this.playerLegs[12];
				this.legBuffer[2] = this.playerLegs[13];
				this.legBuffer[3] = this.playerLegs[14];
			}
			else
			{
				this.legBuffer[0] = this.playerLegsBeast[11];
				this.legBuffer[1] = this.playerLegsBeast[12];
				this.legBuffer[2] = this.playerLegsBeast[13];
				this.legBuffer[3] = this.playerLegsBeast[14];
			}
			this.facing = 3;
		}
		if (v == "walkUp")
		{
			this.animBuffer[0] = this.playerWalk[16];
			this.animBuffer[1] = this.playerWalk[17];
			this.animBuffer[2] = this.playerWalk[18];
			this.animBuffer[3] = this.playerWalk[19];
			if (this.costumeId != 99)
			{
				this.legBuffer[0] = this.playerLegs[16];
				this.legBuffer[1] = this.playerLegs[17];
				this.legBuffer[2] = this.playerLegs[18];
				this.legBuffer[3] = this.playerLegs[19];
			}
			else
			{
				this.legBuffer[0] = this.playerLegsBeast[16];
				this.legBuffer[1] = this.playerLegsBeast[17];
				this.legBuffer[2] = this.playerLegsBeast[18];
				this.legBuffer[3] = this.playerLegsBeast[19];
			}
			this.facing = 0;
		}
		if (v == "walkDown")
		{
			this.animBuffer[0] = this.playerWalk[1];
			this.animBuffer[1] = this.playerWalk[2];
			this.animBuffer[2] = this.playerWalk[3];
			this.animBuffer[3] = this.playerWalk[4];
			if (this.costumeId != 99)
			{
				this.legBuffer[0] = this.playerLegs[1];
				this.legBuffer[1] = this.playerLegs[2];
				this.legBuffer[2] = this.playerLegs[3];
				this.legBuffer[3] = this.playerLegs[4];
			}
			else
			{
				this.legBuffer[0] = this.playerLegsBeast[1];
				this.legBuffer[1] = this.playerLegsBeast[2];
				this.legBuffer[2] = this.playerLegsBeast[3];
				this.legBuffer[3] = this.playerLegsBeast[4];
			}
			this.facing = 2;
		}
		// The mark sprite follows the facing just recorded, indexed by the facing code.
		if (this.markOn)
		{
			this.mark.GetComponent<SpriteRenderer>().sprite = this.markSprites[this.facing];
		}
		// While mounted, face and run names are ignored, so only walk, surf, sit and Aux1 poses
		// apply. A rider is therefore not switched to a standing pose by CancelWalk, Halt or
		// FaceDirection.
		if (!this.mounted)
		{
			if (v == "faceRight")
			{
				this.animBuffer[0] = this.playerWalk[5];
				this.animBuffer[1] = this.playerWalk[5];
				this.animBuffer[2] = this.playerWalk[5];
				this.animBuffer[3] = this.playerWalk[5];
				if (this.costumeId != 99)
				{
					this.legBuffer[0] = this.playerLegs[5];
					this.legBuffer[1] = this.playerLegs[5];
					this.legBuffer[2] = this.playerLegs[5];
					this.legBuffer[3] = this.playerLegs[5];
				}
				else
				{
					this.legBuffer[0] = this.playerLegsBeast[5];
					this.legBuffer[1] = this.playerLegsBeast[5];
					this.legBuffer[2] = this.playerLegsBeast[5];
					this.legBuffer[3] = this.playerLegsBeast[5];
				}
				this.facing = 1;
			}
			if (v == "faceLeft")
			{
				this.animBuffer[0] = this.playerWalk[10];
				this.animBuffer[1] = this.playerWalk[10];
				this.animBuffer[2] = this.playerWalk[10];
				this.animBuffer[3] = this.playerWalk[10];
				if (this.costumeId != 99)
				{
					this.legBuffer[0] = this.playerLegs[10];
					this.legBuffer[1] = this.playerLegs[10];
					this.legBuffer[2] = this.playerLegs[10];
					this.legBuffer[3] = this.playerLegs[10];
				}
				else
				{
					this.legBuffer[0] = this.playerLegsBeast[10];
					this.legBuffer[1] = this.playerLegsBeast[10];
					this.legBuffer[2] = this.playerLegsBeast[10];
					this.legBuffer[3] = this.playerLegsBeast[10];
				}
				this.facing = 3;
			}
			if (v == "faceUp")
			{
				this.animBuffer[0] = this.playerWalk[15];
				this.animBuffer[1] = this.playerWalk[15];
				this.animBuffer[2] = this.playerWalk[15];
				this.animBuffer[3] = this.playerWalk[15];
				if (this.costumeId != 99)
				{
					this.legBuffer[0] = this.playerLegs[15];
					this.legBuffer[1] = this.playerLegs[15];
					this.legBuffer[2] = this.playerLegs[15];
					this.legBuffer[3] = this.playerLegs[15];
				}
				else
				{
					this.legBuffer[0] = this.playerLegsBeast[15];
					this.legBuffer[1] = this.playerLegsBeast[15];
					this.legBuffer[2] = this.playerLegsBeast[15];
					this.legBuffer[3] = this.playerLegsBeast[15];
				}
				this.facing = 0;
			}
			if (v == "faceDown")
			{
				this.animBuffer[0] = this.playerWalk[0];
				this.animBuffer[1] = this.playerWalk[0];
				this.animBuffer[2] = this.playerWalk[0];
				this.animBuffer[3] = this.playerWalk[0];
				if (this.costumeId != 99)
				{
					this.legBuffer[0] = this.playerLegs[0];
					this.legBuffer[1] = this.playerLegs[0];
					this.legBuffer[2] = this.playerLegs[0];
					this.legBuffer[3] = this.playerLegs[0];
				}
				else
				{
					this.legBuffer[0] = this.playerLegsBeast[0];
					this.legBuffer[1] = this.playerLegsBeast[0];
					this.legBuffer[2] = this.playerLegsBeast[0];
					this.legBuffer[3] = this.playerLegsBeast[0];
				}
				this.facing = 2;
			}
			// Run poses reuse the walk body frames and change only the leg frames, taking them
			// from playerLegsRun or the beast run set.
			if (v == "runRight")
			{
				this.animBuffer[0] = this.playerWalk[6];
				this.animBuffer[1] = this.playerWalk[7];
				this.animBuffer[2] = this.playerWalk[8];
				this.animBuffer[3] = this.playerWalk[9];
				if (this.costumeId != 99)
				{
					this.legBuffer[0] = this.playerLegsRun[6];
					this.legBuffer[1] = this.playerLegsRun[7];
					this.legBuffer[2] = this.playerLegsRun[8];
					this.legBuffer[3] = this.playerLegsRun[9];
				}
				else
				{
					this.legBuffer[0] = this.playerLegsBeastRun[6];
					this.legBuffer[1] = this.playerLegsBeastRun[7];
					this.legBuffer[2] = this.playerLegsBeastRun[8];
					this.legBuffer[3] = this.playerLegsBeastRun[9];
				}
				this.facing = 1;
			}
			if (v == "runLeft")
			{
				this.animBuffer[0] = this.playerWalk[11];
				this.animBuffer[1] = this.playerWalk[12];
				this.animBuffer[2] = this.playerWalk[13];
				this.animBuffer[3] = this.playerWalk[14];
				if (this.costumeId != 99)
				{
					this.legBuffer[0] = this.playerLegsRun[11];
					this.legBuffer[1] = this.playerLegsRun[12];
					this.legBuffer[2] = this.playerLegsRun[13];
					this.legBuffer[3] = this.playerLegsRun[14];
				}
				else
				{
					this.legBuffer[0] = this.playerLegsBeastRun[11];
					this.legBuffer[1] = this.playerLegsBeastRun[12];
					this.legBuffer[2] = this.playerLegsBeastRun[13];
					this.legBuffer[3] = this.playerLegsBeastRun[14];
				}
				this.facing = 3;
			}
			if (v == "runUp")
			{
				this.animBuffer[0] = this.playerWalk[16];
				this.animBuffer[1] = this.playerWalk[17];
				this.animBuffer[2] = this.playerWalk[18];
				this.animBuffer[3] = this.playerWalk[19];
				if (this.costumeId != 99)
				{
					this.legBuffer[0] = this.playerLegsRun[16];
					this.legBuffer[1] = this.playerLegsRun[17];
					this.legBuffer[2] = this.playerLegsRun[18];
					this.legBuffer[3] = this.playerLegsRun[19];
				}
				else
				{
					this.legBuffer[0] = this.playerLegsBeastRun[16];
					this.legBuffer[1] = this.playerLegsBeastRun[17];
					this.legBuffer[2] = this.playerLegsBeastRun[18];
					this.legBuffer[3] = this.playerLegsBeastRun[19];
				}
				this.facing = 0;
			}
			if (v == "runDown")
			{
				this.animBuffer[0] = this.playerWalk[1];
				this.animBuffer[1] = this.playerWalk[2];
				this.animBuffer[2] = this.playerWalk[3];
				this.animBuffer[3] = this.playerWalk[4];
				if (this.costumeId != 99)
				{
					this.legBuffer[0] = this.playerLegsRun[1];
					this.legBuffer[1] = this.playerLegsRun[2];
					this.legBuffer[2] = this.playerLegsRun[3];
					this.legBuffer[3] = this.playerLegsRun[4];
				}
				else
				{
					this.legBuffer[0] = this.playerLegsBeast[1];
					this.legBuffer[1] = this.playerLegsBeast[2];
					this.legBuffer[2] = this.playerLegsBeast[3];
					this.legBuffer[3] = this.playerLegsBeast[4];
				}
				this.facing = 2;
			}
		}
		// Surf poses hold a single body frame taken from the walk range, e.g. frame 7 for right,
		// and leave the leg frames as they were.
		if (v == "surfRight")
		{
			this.animBuffer[0] = this.playerWalk[7];
			this.animBuffer[1] = this.playerWalk[7];
			this.animBuffer[2] = this.playerWalk[7];
			this.animBuffer[3] = this.playerWalk[7];
			this.facing = 1;
		}
		if (v == "surfLeft")
		{
			this.animBuffer[0] = this.playerWalk[11];
			this.animBuffer[1] = this.playerWalk[11];
			this.animBuffer[2] = this.playerWalk[11];
			this.animBuffer[3] = this.playerWalk[11];
			this.facing = 3;
		}
		if (v == "surfUp")
		{
			this.animBuffer[0] = this.playerWalk[16];
			this.animBuffer[1] = this.playerWalk[16];
			this.animBuffer[2] = this.playerWalk[16];
			this.animBuffer[3] = this.playerWalk[16];
			this.facing = 0;
		}
		if (v == "surfDown")
		{
			this.animBuffer[0] = this.playerWalk[1];
			this.animBuffer[1] = this.playerWalk[1];
			this.animBuffer[2] = this.playerWalk[1];
			this.animBuffer[3] = this.playerWalk[1];
			this.facing = 2;
		}
		// Sit poses change only the legs, taking playerSit indexed by facing code (0 up, 1 right,
		// 2 down, 3 left). That is a different layout from the twenty-frame walk sheets.
		if (v == "sitRight")
		{
			this.legBuffer[0] = this.playerSit[1];
			this.legBuffer[1] = this.playerSit[1];
			this.legBuffer[2] = this.playerSit[1];
			this.legBuffer[3] = this.playerSit[1];
			this.facing = 1;
		}
		if (v == "sitLeft")
		{
			this.legBuffer[0] = this.playerSit[3];
			this.legBuffer[1] = this.playerSit[3];
			this.legBuffer[2] = this.playerSit[3];
			this.legBuffer[3] = this.playerSit[3];
			this.facing = 3;
		}
		if (v == "sitUp")
		{
			this.legBuffer[0] = this.playerSit[0];
			this.legBuffer[1] = this.playerSit[0];
			this.legBuffer[2] = this.playerSit[0];
			this.legBuffer[3] = this.playerSit[0];
			this.facing = 0;
		}
		if (v == "sitDown")
		{
			this.legBuffer[0] = this.playerSit[2];
			this.legBuffer[1] = this.playerSit[2];
			this.legBuffer[2] = this.playerSit[2];
			this.legBuffer[3] = this.playerSit[2];
			this.facing = 2;
		}
		// While swimming, the body frames are replaced by the same indexes from playerSwim, and
		// the legs chosen above are kept.
		if (this.swimming)
		{
			if (v == "walkRight")
			{
				this.animBuffer[0] = this.playerSwim[6];
				this.animBuffer[1] = this.playerSwim[7];
				this.animBuffer[2] = this.playerSwim[8];
				this.animBuffer[3] = this.playerSwim[9];
			}
			if (v == "walkLeft")
			{
				this.animBuffer[0] = this.playerSwim[11];
				this.animBuffer[1] = this.playerSwim[12];
				this.animBuffer[2] = this.playerSwim[13];
				this.animBuffer[3] = this.playerSwim[14];
			}
			if (v == "walkUp")
			{
				this.animBuffer[0] = this.playerSwim[16];
				this.animBuffer[1] = this.playerSwim[17];
				this.animBuffer[2] = this.playerSwim[18];
				this.animBuffer[3] = this.playerSwim[19];
			}
			if (v == "walkDown")
			{
				this.animBuffer[0] = this.playerSwim[1];
				this.animBuffer[1] = this.playerSwim[2];
				this.animBuffer[2] = this.playerSwim[3];
				this.animBuffer[3] = this.playerSwim[4];
			}
			if (v == "faceRight")
			{
				this.animBuffer[0] = this.playerSwim[5];
				this.animBuffer[1] = this.playerSwim[5];
				this.animBuffer[2] = this.playerSwim[5];
				this.animBuffer[3] = this.playerSwim[5];
			}
			if (v == "faceLeft")
			{
				this.animBuffer[0] = this.playerSwim[10];
				this.animBuffer[1] = this.playerSwim[10];
				this.animBuffer[2] = this.playerSwim[10];
				this.animBuffer[3] = this.playerSwim[10];
			}
			if (v == "faceUp")
			{
				this.animBuffer[0] = this.playerSwim[15];
				this.animBuffer[1] = this.playerSwim[15];
				this.animBuffer[2] = this.playerSwim[15];
				this.animBuffer[3] = this.playerSwim[15];
			}
			if (v == "faceDown")
			{
				this.animBuffer[0] = this.playerSwim[0];
				this.animBuffer[1] = this.playerSwim[0];
				this.animBuffer[2] = this.playerSwim[0];
				this.animBuffer[3] = this.playerSwim[0];
			}
		}
		// A held object is first told the new facing and the body's sorting order so it can
		// reposition itself. Walk and face names then replace the leg frames with playerCarry
		// frames at the usual indexes. Run names are not in this chain, so running while carrying
		// keeps the run leg frames.
		if (this.holding != null)
		{
			if (this.holding.GetComponent<scriptPickupFood>() != null)
			{
				this.holding.GetComponent<scriptPickupFood>().Move(this.facing, this.playerSprite.GetComponent<SpriteRenderer>().sortingOrder);
			}
			if (this.holding.GetComponent<scriptPickupable>() != null)
			{
				this.holding.GetComponent<scriptPickupable>().Move(this.facing, this.playerSprite.GetComponent<SpriteRenderer>().sortingOrder);
			}
			if (v != null)
			{
				if (!(v == "walkUp"))
				{
					if (!(v == "walkRight"))
					{
						if (!(v == "walkDown"))
						{
							if (!(v == "walkLeft"))
							{
								if (!(v == "faceUp"))
								{
									if (!(v == "faceRight"))
									{
										if (!(v == "faceDown"))
										{
											if (v == "faceLeft")
											{
												this.legBuffer[0] = this.playerCarry[11];
												this.legBuffer[1] = this.playerCarry[11];
												this.legBuffer[2] = this.playerCarry[11];
												this.legBuffer[3] = this.playerCarry[11];
											}
										}
										else
										{
											this.legBuffer[0] = this.playerCarry[1];
											this.legBuffer[1] = this.playerCarry[1];
											this.legBuffer[2] = this.playerCarry[1];
											this.legBuffer[3] = this.playerCarry[1];
										}
									}
									else
									{
										this.legBuffer[0] = this.playerCarry[6];
										this.legBuffer[1] = this.playerCarry[6];
										this.legBuffer[2] = this.playerCarry[6];
										this.legBuffer[3] = this.playerCarry[6];
									}
								}
								else
								{
									this.legBuffer[0] = this.playerCarry[16];
									this.legBuffer[1] = this.playerCarry[16];
									this.legBuffer[2] = this.playerCarry[16];
									this.legBuffer[3] = this.playerCarry[16];
								}
							}
							else
							{
								this.legBuffer[0] = this.playerCarry[11];
								this.legBuffer[1] = this.playerCarry[12];
								this.legBuffer[2] = this.playerCarry[13];
								this.legBuffer[3] = this.playerCarry[14];
							}
						}
						else
						{
							this.legBuffer[0] = this.playerCarry[1];
							this.legBuffer[1] = this.playerCarry[2];
							this.legBuffer[2] = this.playerCarry[3];
							this.legBuffer[3] = this.playerCarry[4];
						}
					}
					else
					{
						this.legBuffer[0] = this.playerCarry[6];
						this.legBuffer[1] = this.playerCarry[7];
						this.legBuffer[2] = this.playerCarry[8];
						this.legBuffer[3] = this.playerCarry[9];
					}
				}
				else
				{
					this.legBuffer[0] = this.playerCarry[16];
					this.legBuffer[1] = this.playerCarry[17];
					this.legBuffer[2] = this.playerCarry[18];
					this.legBuffer[3] = this.playerCarry[19];
				}
			}
		}
		// Aux1 plays aux1 frames 0 to 3 in the leg buffer without changing facing, so aux1 needs
		// at least four entries.
		if (v == "Aux1")
		{
			this.legBuffer[0] = this.aux1[0];
			this.legBuffer[1] = this.aux1[1];
			this.legBuffer[2] = this.aux1[2];
			this.legBuffer[3] = this.aux1[3];
		}
	}

	/// <summary>
	/// Reshapes the box collider into a thin strip reaching ahead of the player. For "right",
	/// offset (0.1, 0) and size (0.2, 0.045) span x 0 to 0.2 in local units. Any other string
	/// leaves the collider unchanged.
	/// </summary>
	public void AdjustCollider(string v)
	{
		if (v == "right")
		{
			base.GetComponent<BoxCollider2D>().offset = new Vector3(0.1f, 0f);
			base.GetComponent<BoxCollider2D>().size = new Vector3(0.2f, 0.045f);
		}
		if (v == "left")
		{
			base.GetComponent<BoxCollider2D>().offset = new Vector3(-0.1f, 0f);
			base.GetComponent<BoxCollider2D>().size = new Vector3(0.2f, 0.045f);
		}
		if (v == "up")
		{
			base.GetComponent<BoxCollider2D>().offset = new Vector3(0f, 0.1f);
			base.GetComponent<BoxCollider2D>().size = new Vector3(0.045f, 0.2f);
		}
		if (v == "down")
		{
			base.GetComponent<BoxCollider2D>().offset = new Vector3(0f, -0.1f);
			base.GetComponent<BoxCollider2D>().size = new Vector3(0.045f, 0.2f);
		}
	}

	/// <summary>
	/// Acts only while movement is enabled: it disables movement, which also hides the HUD through
	/// SetCanMove, and shows the standing pose for the current facing. When canMove is already
	/// false, nothing changes.
	/// </summary>
	public void Halt()
	{
		if (this.canMove)
		{
			this.SetCanMove(false);
			int num = this.facing;
			if (num != 0)
			{
				if (num != 1)
				{
					if (num != 2)
					{
						if (num == 3)
						{
							this.SetAnim("faceLeft");
						}
					}
					else
					{
						this.SetAnim("faceDown");
					}
				}
				else
				{
					this.SetAnim("faceRight");
				}
			}
			else
			{
				this.SetAnim("faceUp");
			}
		}
	}

	/// <summary>
	/// Returns control after a scripted move. The HUD map is shown first, but SetCanMove then
	/// decides it again from flagMonster7Reach, so its toggle is the one that lasts.
	/// </summary>
	public void Free()
	{
		this.global.GetComponent<scriptUIHandler>().ToggleHUDMap(true);
		this.LocationToGrid(base.transform.position);
		this.SetCanMove(true);
	}

	public Vector3 GetLastLocation()
	{
		return this.lastLocation;
	}

	public void SetLastLocation(Vector3 loc)
	{
		this.lastLocation = loc;
	}

	public int GetLayer()
	{
		return this.layer;
	}

	public int GetSubLayer()
	{
		return this.subLayer;
	}

	/// <summary>
	/// Stores the logical sub-layer, asks the world loader to update its pixels at the player's
	/// position, and applies the matching draw order. Update calls this with 1 or 0 and then
	/// overrides the draw order with SetSubLayerGFX(2).
	/// </summary>
	public void SetSubLayer(int v)
	{
		this.subLayer = v;
		this.worldLoader.GetComponent<scriptWorldLoader>().UpdatePixels(base.transform.position);
		this.SetSubLayerGFX(v);
	}

	/// <summary>
	/// Sorting orders step by 3 per sub-layer so body, legs and follow monster fit between levels.
	/// v = 1 gives body 13, legs 12 and follow monster 14; v = 4, used while inside a
	/// SubLayerSetter, gives 22, 21 and 23. The player's own SpriteRenderer copies the body's
	/// order.
	/// </summary>
	public void SetSubLayerGFX(int v)
	{
		this.playerSprite.GetComponent<SpriteRenderer>().sortingOrder = 10 + v * 3;
		this.playerCarrySprite.GetComponent<SpriteRenderer>().sortingOrder = 10 + v * 3 - 1;
		base.GetComponent<SpriteRenderer>().sortingOrder = this.playerSprite.GetComponent<SpriteRenderer>().sortingOrder;
		this.fM.GetComponent<scriptFollowMonster>().SetSpriteLayer(this.playerSprite.GetComponent<SpriteRenderer>().sortingOrder + 1);
	}

	public void SetLayer(int val)
	{
		this.layer = val;
	}

	public int GetDir()
	{
		return this.facing;
	}

	/// <summary>
	/// Maps a facing code to its standing pose; codes outside 0 to 3 are ignored. Because SetAnim
	/// records facing, this also changes the direction later steps and powers use.
	/// </summary>
	public void FaceDirection(int d)
	{
		switch (d)
		{
		case 0:
			this.SetAnim("faceUp");
			return;
		case 1:
			this.SetAnim("faceRight");
			return;
		case 2:
			this.SetAnim("faceDown");
			return;
		case 3:
			this.SetAnim("faceLeft");
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Turns input off and picks the walk pose for one of the four unit directions; any other dir
	/// keeps the current pose. The target is the tile centre spaces tiles away, snapped with floor
	/// + 0.5, e.g. from (5.2, 2.9) WalkTo(Vector3.up, 2) gives (5.2, 4.9) and then (5.5, 4.5).
	/// Update moves toward it even with control off, but WalkTo does not set
	/// freeWhenHitDestination, so the caller must return control afterwards.
	/// </summary>
	public void WalkTo(Vector3 dir, int spaces)
	{
		this.SetCanMove(false);
		this.destinationReached = false;
		if (dir == Vector3.up)
		{
			this.SetAnim("walkUp");
		}
		if (dir == Vector3.down)
		{
			this.SetAnim("walkDown");
		}
		if (dir == Vector3.left)
		{
			this.SetAnim("walkLeft");
		}
		if (dir == Vector3.right)
		{
			this.SetAnim("walkRight");
		}
		dir = new Vector3(dir.x * (float)spaces, dir.y * (float)spaces, base.transform.position.z);
		this.destination = base.transform.position + dir;
		this.destination = new Vector3((float)Mathf.FloorToInt(this.destination.x) + 0.5f, (float)Mathf.FloorToInt(this.destination.y) + 0.5f, (float)Mathf.FloorToInt(this.destination.z));
	}

	/// <summary>
	/// Moves by dir without grid snapping. With freeOnLand true, Update's control-off branch frees
	/// the player when the position equals destination exactly; MoveTowards returns the target
	/// itself once it is within a frame's travel, so that equality is reached. Halt runs first and
	/// only changes anything while canMove is still true.
	/// </summary>
	public void FloatTo(Vector3 dir, bool freeOnLand)
	{
		this.Halt();
		this.destination = base.transform.position + dir;
		this.freeWhenHitDestination = freeOnLand;
	}

	/// <summary>
	/// Shows the canoe sprite for the direction (index 0 up, 1 right, 2 down, 3 left) and sends the
	/// player boatDistance tiles that way, a count taken from the last RedDock entered. On landing,
	/// Update hides the canoes and returns the player to oldPosition if the landing tile is not
	/// open. It then frees the player. A pending dock encounter area loads its data once and is
	/// then dropped.
	/// </summary>
	public void BoatTo(Vector3 dir)
	{
		this.Halt();
		if (dir == Vector3.up)
		{
			this.canoe[0].SetActive(true);
		}
		if (dir == Vector3.down)
		{
			this.canoe[2].SetActive(true);
		}
		if (dir == Vector3.left)
		{
			this.canoe[3].SetActive(true);
		}
		if (dir == Vector3.right)
		{
			this.canoe[1].SetActive(true);
		}
		this.boat = true;
		this.destination = base.transform.position + dir * (float)this.boatDistance;
		this.freeWhenHitDestination = true;
		if (this.redDockEA != null)
		{
			this.redDockEA.GetComponent<scriptEncounterArea>().FillEncounterData();
			this.redDockEA = null;
		}
	}

	/// <summary>
	/// Replaces the area's whole encounter table and restarts the spawn countdown at the new delay;
	/// with eD = 12, the first roaming encounter can appear 12 seconds later. uID, uV and uP
	/// describe an optional rare monster that GetEncounter may substitute, and a uID of -1 turns it
	/// off.
	/// </summary>
	public void SetEncounterData(bool cE, string[] m, int lMin, int lMax, int eD, int uID, string uV, int uP)
	{
		this.canEncounter = cE;
		this.monsters = m;
		this.levelMin = lMin;
		this.levelMax = lMax;
		this.encounterDelay = eD;
		this.battleTimer = (float)eD;
		this.uMonId = uID;
		this.uMonVar = uV;
		this.uMonPal = uP;
	}

	/// <summary>
	/// Raises both level bounds by 2, e.g. 10–14 becomes 12–16. Repeated calls keep stacking until
	/// SetEncounterData replaces the bounds.
	/// </summary>
	public void IncreaseBlitz()
	{
		this.levelMin += 2;
		this.levelMax += 2;
	}

	/// <summary>
	/// Packs the encounter state into pipe-separated fields: canEncounter, the comma-joined
	/// monsters, levelMin, levelMax, encounterDelay and the remaining battleTimer. For example
	/// true, ["3","7"], 2, 5 and 12 produce "True|3,7|2|5|12|" followed by the timer and a final
	/// "|". The Substring call removes the comma after the last monster.
	/// </summary>
	public string GetEncounterData()
	{
		string text = this.canEncounter.ToString() + "|";
		for (int i = 0; i < this.monsters.Length; i++)
		{
			text = text + this.monsters[i] + ",";
		}
		text = text.Substring(0, text.Length - 1) + "|";
		text = text + this.levelMin.ToString() + "|";
		text = text + this.levelMax.ToString() + "|";
		text = text + this.encounterDelay.ToString() + "|";
		return text + this.battleTimer.ToString() + "|";
	}

	/// <summary>
	/// Returns five ints: [0] monster index, [1] level, [2] variant (-1 when none), [3] palette and
	/// [4] an extra marker. The monster is picked uniformly from monsters, whose entries must parse
	/// as ints. The level runs from levelMin to levelMax inclusive, because the integer
	/// Random.Range excludes its upper bound, e.g. bounds 3 and 5 yield 3, 4 or 5.
	/// </summary>
	public int[] GetEncounter()
	{
		int[] array = new int[5];
		array[0] = int.Parse(this.monsters[Mathf.FloorToInt((float)UnityEngine.Random.Range(0, this.monsters.Length))]);
		array[1] = Mathf.FloorToInt((float)UnityEngine.Random.Range(this.levelMin, this.levelMax + 1));
		array[2] = -1;
		// Random.Range(1, 100) returns 1 to 99, so the rare monster replaces the normal pick about
		// once in 99 rolls while uMonId is set. Its variant letter maps to a code; letters not
		// listed leave [2] at -1, and [3] is filled only in this case.
		if (UnityEngine.Random.Range(1, 100) == 1 && this.uMonId > -1)
		{
			array[0] = this.uMonId;
			switch (this.uMonVar)
			{
			case "v":
				array[2] = 0;
				break;
			case "m":
				array[2] = 0;
				break;
			case "b":
				array[2] = 1;
				break;
			case "w":
				array[2] = 2;
				break;
			case "r":
				array[2] = 3;
				break;
			case "u":
				array[2] = 4;
				break;
			}
			array[3] = this.uMonPal;
		}
		// A variant of "*" sets [4] to -99 whether or not the rare roll succeeded; otherwise [4]
		// stays 0.
		if (this.uMonVar == "*")
		{
			array[4] = -99;
		}
		Debug.Log("OWPLayer is generating a lvl " + array[1].ToString() + " " + this.global.GetComponent<scriptMonsters>().IndexToName(array[0]));
		return array;
	}

	public string[,] GetGeneratedMonster()
	{
		return this.generatedMonster;
	}

	/// <summary>
	/// Read-once: the intro is cleared as it is returned, so a second call yields an empty string
	/// until SetBattleIntro stores another.
	/// </summary>
	public string GetBattleIntro()
	{
		string result = this.battleIntro;
		this.battleIntro = string.Empty;
		return result;
	}

	public void SetGeneratedMonster(string[,] mon)
	{
		this.generatedMonster = mon;
	}

	public void SetBattleIntro(string m)
	{
		this.battleIntro = m;
	}

	/// <summary>
	/// Passing null clears the held object, after which SetAnim stops moving it and stops using
	/// carry leg frames.
	/// </summary>
	public void SetHolding(GameObject h, string t)
	{
		this.holding = h;
		this.holdingType = t;
	}

	public string GetHoldingType()
	{
		return this.holdingType;
	}

	public GameObject GetHolding()
	{
		return this.holding;
	}

	/// <summary>
	/// Teleports without animation. The world loader is refreshed for its current layer first.
	/// lastLocation, oldPosition and destination are all set to val, so Update sees no pending step
	/// and the snap-back has nothing else to return to. The follow monster comes along only once
	/// flagCanLeave is set and it is free.
	/// </summary>
	public void JumpTo(Vector3 val)
	{
		this.worldLoader.GetComponent<scriptWorldLoader>().Refresh(this.worldLoader.GetComponent<scriptWorldLoader>().layer);
		this.lastLocation = val;
		this.oldPosition = val;
		this.destination = val;
		base.transform.position = val;
		if (this.fM != null && this.global.GetComponent<scriptEventBools>().GetValue("flagCanLeave") && this.fM.GetComponent<scriptFollowMonster>().GetFree())
		{
			this.fM.transform.position = val;
			this.fM.GetComponent<scriptFollowMonster>().JumpTo(val);
		}
	}

	/// <summary>
	/// Returns the player to the save point, restarts that point's music, and restores the saved
	/// layer and sub-layer in the world loader and object layer handler. SetSavePoint stores 0 for
	/// both. Encounters stay off until an area calls SetEncounterData again. fadeInTimer = 3 makes
	/// Update fade the screen in about 2.9 seconds later.
	/// </summary>
	public void WarpToSafety()
	{
		this.JumpTo(this.savePoint);
		this.global.GetComponent<scriptJukebox>().SafepointToPlayTrack(this.savePoint);
		this.worldLoader.SetActive(true);
		this.fM.GetComponent<scriptFollowMonster>().FadeIn();
		this.global.GetComponent<scriptScreenEffects>().CameraReset();
		this.mapBound = true;
		this.layer = this.saveLayer;
		this.subLayer = this.saveSubLayer;
		this.worldLoader.GetComponent<scriptWorldLoader>().SetLayer(this.layer, true);
		this.worldLoader.GetComponent<scriptWorldLoader>().UpdatePixels(base.transform.position);
		this.global.GetComponent<scriptObjectLayerHandler>().SetLayer(this.layer);
		this.fadeInTimer = 3f;
		this.canEncounter = false;
	}

	/// <summary>
	/// Looks the follow monster up by tag on every call, so an object tagged FollowMonster1 must
	/// exist, and asks it to resume following.
	/// </summary>
	public void ResetFollowMonster()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("FollowMonster1");
		gameObject.GetComponent<scriptFollowMonster>().ReFollow();
	}

	/// <summary>
	/// Returns true when something blocks the tile in direction p. The ray that decides starts half
	/// a unit ahead of the sprite and runs 0.5 units further, covering the near half of the next
	/// tile; for p = right from x 10.5 it tests x 11.0 to 11.5. The red debug ray draws that same
	/// segment for one second.
	/// </summary>
	public bool CheckPositionForCollider(Vector3 p)
	{
		bool result = false;
		RaycastHit2D hit = Physics2D.Raycast(this.playerSprite.transform.position, p, 1f);
		Debug.DrawRay(new Vector3(this.playerSprite.transform.position.x + p.x * 0.5f, this.playerSprite.transform.position.y + p.y * 0.5f, this.playerSprite.transform.position.z), new Vector3(p.x * 0.5f, p.y * 0.5f, p.z * 0.5f), Color.red, 1f);
		hit = Physics2D.Raycast(new Vector2(this.playerSprite.transform.position.x + p.x * 0.5f, this.playerSprite.transform.position.y + p.y * 0.5f), new Vector2(p.x * 0.25f, p.y * 0.25f), 0.5f);
		if (!this.CheckIfAcceptableTag(hit))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// True means the hit does not block. That holds when nothing was hit, or when the collider
	/// carries one of the listed pass-through tags. It also holds for an Object or Event whose
	/// canWalkOn is set, or for a collider positioned exactly at the player. Any other hit returns
	/// false. Object and Event hits need classObject or scriptEvent on them for the canWalkOn
	/// check.
	/// </summary>
	public bool CheckIfAcceptableTag(RaycastHit2D rc)
	{
		bool result = true;
		if (rc.collider != null && rc && rc.collider.gameObject.tag != "EncounterArea" && rc.collider.gameObject.tag != "Transition" && rc.collider.gameObject.tag != "MusicPlay" && rc.collider.gameObject.tag != "pushRock" && rc.collider.gameObject.tag != "PushBack" && rc.collider.gameObject.tag != "WaterTrigger" && rc.collider.gameObject.tag != "WaterTrigger" && rc.collider.gameObject.tag != "PushRedirect" && rc.collider.gameObject.tag != "DiagMovement" && rc.collider.gameObject.tag != "SubLayerSetter" && rc.collider.gameObject.tag != "ElectricStop" && rc.collider.gameObject.tag != "IceSet" && rc.collider.gameObject.tag != "TanukrookArea" && rc.collider.gameObject.tag != "RedDock" && rc.collider.gameObject.tag != "MonsterHerd" && rc.collider.gameObject.tag != "InfoObject" && rc.collider.gameObject.tag != "Door" && (rc.collider.gameObject.tag != "Object" || !rc.collider.gameObject.GetComponent<classObject>().canWalkOn) && (rc.collider.gameObject.tag != "Event" || !rc.collider.gameObject.GetComponent<scriptEvent>().canWalkOn) && rc.collider.gameObject.transform.position != base.transform.position)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Records the position and the track playing now. The saved layer and sub-layer are always set
	/// to 0, whatever layer the player is on.
	/// </summary>
	public void SetSavePoint(Vector3 point)
	{
		this.savePoint = point;
		this.saveSong = this.global.GetComponent<scriptJukebox>().GetTrack();
		this.saveLayer = 0;
		this.saveSubLayer = 0;
	}

	/// <summary>
	/// Resets camera and screen effects, opens the battle screen at the camera, and then copies the
	/// monster data from the given random-encounter object into generatedMonster.
	/// </summary>
	public void ManualBattleTrigger(GameObject rE)
	{
		this.global.GetComponent<scriptScreenEffects>().CameraReset();
		this.global.GetComponent<scriptScreenEffects>().ResetEffects();
		UnityEngine.Object.Instantiate<GameObject>(this.battleScreen, this.mainCamera.transform.position, Quaternion.identity);
		this.generatedMonster = rE.GetComponent<scriptRandomEncounter>().GetMonsterData();
	}

	/// <summary>
	/// Destroys the held reticle plus every other object tagged ScoutReticle. reticleHold must be
	/// set, as the monAction scout does. Control returns only if justScout survived, meaning no
	/// SetCanMove call happened since the scout started.
	/// </summary>
	public void EndScout()
	{
		UnityEngine.Object.Destroy(this.reticleHold.gameObject);
		GameObject[] array = GameObject.FindGameObjectsWithTag("ScoutReticle");
		for (int i = 0; i < array.Length; i++)
		{
			UnityEngine.Object.Destroy(array[i]);
		}
		this.global.GetComponent<scriptScreenEffects>().CameraReset();
		this.global.GetComponent<scriptScreenEffects>().ResetEffects();
		if (this.justScout)
		{
			this.Free();
		}
	}

	/// <summary>
	/// On every physics step inside a SubLayerSetter, the player is drawn at sub-layer order 4. The
	/// setter's direction is stored, with a point 0.1 units behind the player opposite that
	/// direction. With dirUp 0 at y 7.5 the point is y 7.4; Update raises the logical sub-layer
	/// once the player's y exceeds it while facing up.
	/// </summary>
	private void OnTriggerStay2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "SubLayerSetter")
		{
			this.SetSubLayerGFX(4);
			this.layerSetCache = collision.gameObject.GetComponent<scriptChangeSublayer>().dirUp;
			switch (this.layerSetCache)
			{
			case 0:
				this.layerSetLoc = base.transform.position + new Vector3(0f, -0.1f, 0f);
				return;
			case 1:
				this.layerSetLoc = base.transform.position + new Vector3(-0.1f, 0f, 0f);
				return;
			case 2:
				this.layerSetLoc = base.transform.position + new Vector3(0f, 0.1f, 0f);
				return;
			case 3:
				this.layerSetLoc = base.transform.position + new Vector3(0.1f, 0f, 0f);
				return;
			default:
				return;
			}
		}
	}

	/// <summary>
	/// Dispatches on the tag of the trigger entered. Each tag is checked on its own, and the
	/// components named in a branch must exist on objects with that tag.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		// A roaming encounter starts a battle only when no battle screen or transition exists, the
		// player has control and the encounter is not fading. Encounters marked destroyOnTouch
		// poof instead of fighting. Independent ones fade after any touch, battle or not.
		if (other.gameObject.tag == "RandomEncounter")
		{
			if (!other.gameObject.GetComponent<scriptRandomEncounter>().destroyOnTouch)
			{
				if (GameObject.FindGameObjectWithTag("BattleScreen") == null && GameObject.FindGameObjectWithTag("battleTransition") == null && this.canMove && !other.gameObject.GetComponent<scriptRandomEncounter>().fading)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.battleScreen, this.mainCamera.transform.position, Quaternion.identity);
					gameObject.GetComponent<scriptBattleTransition>().setFlagIfDefeated = other.gameObject.GetComponent<scriptRandomEncounter>().setFlagIfDefeated;
					// aggro and hpRatio are copied only for aggressive encounters; other
					// transitions keep their own values.
					if (other.gameObject.GetComponent<scriptRandomEncounter>().aggro)
					{
						gameObject.GetComponent<scriptBattleTransition>().aggro = other.gameObject.GetComponent<scriptRandomEncounter>().aggro;
						gameObject.GetComponent<scriptBattleTransition>().hpRatio = other.gameObject.GetComponent<scriptRandomEncounter>().GetHPRatio();
					}
					this.generatedMonster = other.GetComponent<scriptRandomEncounter>().GetMonsterData();
					this.numBattles++;
				}
			}
			else
			{
				Debug.Log("POOFING");
				other.gameObject.GetComponent<scriptRandomEncounter>().Poof();
			}
			if (other.gameObject.GetComponent<scriptRandomEncounter>().independent)
			{
				other.gameObject.GetComponent<scriptRandomEncounter>().Fade();
			}
		}
		if (other.gameObject.tag == "MonsterHerd")
		{
			other.gameObject.GetComponent<scriptMonHerd>().ReactToPlayer(base.transform.position);
		}
		if (other.gameObject.tag == "RNGChest")
		{
			other.gameObject.GetComponent<LANDELIN.Chest>().Open();
		}
		if (other.gameObject.tag == "Exit")
		{
			UnityEngine.Object.FindObjectOfType<global::LANDELIN.Dungeon>().Create();
		}
		// tanukRookCount starts at -1, so it reads 0 inside one area and higher in overlapping
		// ones. OnTriggerExit2D acts when it falls back below 0.
		if (other.gameObject.tag == "TanukrookArea")
		{
			this.tanukRookCount++;
		}
		if (other.gameObject.tag == "MusicPlay")
		{
			other.GetComponent<scriptPlayMusic>().Play();
		}
		// Standing on a red dock lets power 4 in Update launch a boat, and stores how far BoatTo
		// travels and which encounter area to load after crossing. The first dock touched after
		// flagTennaMeet shows a tooltip once, guarded by flagFirstDock.
		if (other.gameObject.tag == "RedDock")
		{
			this.redDock = true;
			if (this.global.GetComponent<scriptEventBools>().GetValue("flagTennaMeet") && !this.global.GetComponent<scriptEventBools>().GetValue("flagFirstDock"))
			{
				this.global.GetComponent<scriptUIHandler>().ShowToolTip(true, 1, this.global.GetComponent<scriptNPCData>().KeyToText("?001089"));
				this.global.GetComponent<scriptEventBools>().SetValue("flagFirstDock", true);
			}
			this.boatDistance = other.gameObject.GetComponent<scriptRedDock>().squares;
			this.redDockEA = other.gameObject.GetComponent<scriptRedDock>().encounterArea;
		}
		// The strip is remembered before Surf(true) because Surf calls Ride on it.
		if (other.gameObject.tag == "ElectricSurf")
		{
			this.touchingSurfObj = other.gameObject;
			this.Surf(true);
		}
		if (other.gameObject.tag == "WaterTrigger")
		{
			this.EnableWaterCover(other.GetComponent<scriptWaterTrigger>().cover);
		}
		// A ledge jump fires only when speed is above 4, such as running, and facing equals the
		// jump's direction. FloatTo with true hands control back on landing.
		if (other.gameObject.tag == "OverworldJump" && this.playerSpeed > 4 && other.GetComponent<scriptOverworldJump>().playerDir == this.facing)
		{
			base.GetComponent<Animator>().Play("animPlayerJump");
			this.FloatTo(other.GetComponent<scriptOverworldJump>().GetDestination(), true);
			this.global.GetComponent<scriptJukebox>().PlaySFX("sfxHop");
		}
		if (other.gameObject.tag == "DiagMovement")
		{
			this.diagMovement = true;
			this.diagUpward = other.gameObject.GetComponent<scriptDiagMovement>().upwardDir;
		}
		// An IceSet whose stop is unset starts a slide in the current facing, and one with stop
		// set ends it; both need the player in control.
		if (other.gameObject.tag == "IceSet" && this.canMove)
		{
			bool t = !other.gameObject.GetComponent<scriptIceSet>().stop;
			this.ToggleBlackIce(t, this.facing);
		}
		// Before flagCanLeave the area blocks the way: the player is walked one tile left and
		// shown noLeaveWarning, and WalkTo leaves control off. Afterwards the area loads its
		// encounter table and music when its layer matches the world loader's or equals -9.
		if (other.gameObject.tag == "EncounterArea" && this.canMove)
		{
			if (!this.global.GetComponent<scriptEventBools>().GetValue("flagCanLeave"))
			{
				this.WalkTo(Vector3.left, 1);
				this.global.GetComponent<scriptUIHandler>().ShowMessage(this.noLeaveWarning, true, "Dad", false);
			}
			else if (other.gameObject.GetComponent<scriptEncounterArea>().layer == this.worldLoader.GetComponent<scriptWorldLoader>().layer || other.gameObject.GetComponent<scriptEncounterArea>().layer == -9)
			{
				other.gameObject.GetComponent<scriptEncounterArea>().FillEncounterData();
				other.gameObject.GetComponent<scriptEncounterArea>().PlayMusic();
			}
		}
		if (other.gameObject.tag == "Transition" && other.gameObject.GetComponent<scriptToArea>().IsLive() && this.canMove)
		{
			other.gameObject.GetComponent<scriptToArea>().Transition();
		}
		// A rock is grabbed only when it sits within 0.1 units of its own destination, so one
		// still sliding from a push is ignored. Grabbing parents it to the player and drops speed
		// to 2, which SetSpeed passes on to the follower.
		if (other.gameObject.tag == "pushRock" && Vector3.Distance(other.gameObject.GetComponent<classPushable>().destination, other.gameObject.transform.position) < 0.1f)
		{
			this.pushing = other.gameObject;
			this.pushing.GetComponent<classPushable>().pusher = base.gameObject;
			this.pushing.GetComponent<classPushable>().ParentTo(base.gameObject);
			this.SetSpeed(2);
		}
		if (other.gameObject.tag == "SetLayer" && other.gameObject.GetComponent<scriptSetPlayerLayer>().IsLive())
		{
			this.SetLayer(other.gameObject.GetComponent<scriptSetPlayerLayer>().GetPlayerLayer());
		}
		if (other.gameObject.tag == "PushBack" && this.canMove)
		{
			other.gameObject.GetComponent<scriptPushback>().Push();
		}
		// Swim triggers need both scriptSetPlayerLayer, for the IsLive check, and scriptSwimming,
		// which decides the swimming flag SetAnim reads.
		if (other.gameObject.tag == "Swim" && other.gameObject.GetComponent<scriptSetPlayerLayer>().IsLive())
		{
			this.swimming = other.gameObject.GetComponent<scriptSwimming>().isSwimming();
		}
		// Events fire with true on entry and false on exit, in both cases only while IsLive
		// reports true.
		if (other.gameObject.tag == "Event" && other.gameObject.GetComponent<scriptEvent>() != null && other.gameObject.GetComponent<scriptEvent>().IsLive())
		{
			other.gameObject.GetComponent<scriptEvent>().Trigger(true);
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.tag == "Event" && other.gameObject.GetComponent<scriptEvent>() != null && other.gameObject.GetComponent<scriptEvent>().IsLive())
		{
			other.gameObject.GetComponent<scriptEvent>().Trigger(false);
		}
		// -1 tells Update there is no pending sub-layer change.
		if (other.gameObject.tag == "SubLayerSetter")
		{
			this.layerSetCache = -1;
		}
		// Leaving a surf strip ends the ride and steps the player one tile off it.
		if (other.gameObject.tag == "ElectricSurf")
		{
			this.Surf(false);
			this.touchingSurfObj = null;
		}
		// Leaving a rock's trigger lets go of it and restores walking speed 4.
		if (other.gameObject.tag == "pushRock")
		{
			this.pushing = null;
			this.SetSpeed(-1);
		}
		if (other.gameObject.tag == "RedDock")
		{
			this.global.GetComponent<scriptUIHandler>().ShowToolTip(false, 2, string.Empty);
			this.redDock = false;
		}
		if (other.gameObject.tag == "DiagMovement")
		{
			this.diagMovement = false;
			this.diagUpward = -1;
		}
		// Leaving the last overlapping area, with the count below 0, spawns one tanukrookEncounter
		// six units above the player. That happens only inside the box x 160–240, y 35–80 and
		// while flagFlyCrossroads is unset.
		if (other.gameObject.tag == "TanukrookArea")
		{
			this.tanukRookCount--;
			if (this.tanukRookCount < 0 && !this.global.GetComponent<scriptEventBools>().GetValue("flagFlyCrossroads") && base.transform.position.x > 160f && base.transform.position.x < 240f && base.transform.position.y > 35f && base.transform.position.y < 80f)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.tanukrookEncounter, base.transform.position + new Vector3(0f, 6f, 0f), Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// Converts an art-pixel size to a fraction of the 287 by 160 reference screen, which OnGUI
	/// multiplies by the real screen size. A 32-pixel-wide image on a 1435-pixel-wide window is
	/// drawn 32 / 287 × 1435 = 160 pixels wide.
	/// </summary>
	public float GetDrawRatioWidth(float i)
	{
		return i / this.screenTruePixelWidth;
	}

	public float GetDrawRatioHeight(float i)
	{
		return i / this.screenTruePixelHeight;
	}

	/// <summary>
	/// Draws the radar image at 77% across and 75% down the screen while the radar is unlocked and
	/// the player has control. radarImg needs entries up to index 5, because Update chooses 0 to 5.
	/// </summary>
	private void OnGUI()
	{
		if (this.canUseRadar)
		{
			if (this.canMove)
			{
				GUI.DrawTexture(new Rect((float)Screen.width * 0.77f, (float)Screen.height * 0.75f, this.GetDrawRatioWidth((float)this.radarImg[this.radarIndex].width) * (float)Screen.width, this.GetDrawRatioHeight((float)this.radarImg[this.radarIndex].height) * (float)Screen.height), this.radarImg[this.radarIndex]);
				return;
			}
		}
	}

	/// <summary>
	/// Switches to the standing pose of the current facing. Update calls it each frame no direction
	/// is held and when the menu opens.
	/// </summary>
	private void CancelWalk()
	{
		int num = this.facing;
		if (num != 0)
		{
			if (num != 1)
			{
				if (num != 2)
				{
					if (num == 3)
					{
						this.SetAnim("faceLeft");
					}
				}
				else
				{
					this.SetAnim("faceDown");
				}
			}
			else
			{
				this.SetAnim("faceRight");
			}
		}
		else
		{
			this.SetAnim("faceUp");
		}
	}

	/// <summary>
	/// Runs one frame of the player in order: timers and the thunder stomp, power buttons, grid
	/// movement and its checks, then the radar and encounter spawning, and finally animation
	/// playback and the mount actions. Many branches read canMove, so a change to it earlier in the
	/// frame affects the later ones in the same frame.
	/// </summary>
	private void Update()
	{
		this.rainTimer -= Time.deltaTime;
		this.fadeInTimer -= Time.deltaTime;
		// FadeFromBlack runs on each frame while the timer sits between 0 and 0.1. WarpToSafety
		// sets 3, so the fade begins about 2.9 seconds after a warp.
		if (this.fadeInTimer < 0.1f && this.fadeInTimer > 0f)
		{
			this.global.GetComponent<scriptScreenEffects>().FadeFromBlack();
		}
		// A four-phase sequence timed by thunderDelay. Phase 0 holds the camera and rises one unit
		// at speed 8 (0.125 s). After 0.8 s, phase 1 drops back at speed 20. After 0.04 s, phase 2
		// shakes the screen and spawns the stomp effect. 0.4 s later, phase 3 restores camera,
		// control and walking speed. canMove is cleared first, so FloatTo's Halt changes nothing.
		if (this.thunderStomp)
		{
			this.thunderDelay -= Time.deltaTime;
			if (this.thunderStompPhase == 0)
			{
				this.global.GetComponent<scriptScreenEffects>().CameraSticky();
				this.canMove = false;
				this.FloatTo(new Vector3(0f, 1f, 0f), true);
				this.playerSpeed = 8;
				this.thunderStompPhase = 1;
				this.thunderDelay = 0.8f;
			}
			if (this.thunderStompPhase == 1 && this.thunderDelay < 0f)
			{
				this.FloatTo(new Vector3(0f, -1f, 0f), true);
				this.playerSpeed = 20;
				this.thunderStompPhase = 2;
				this.thunderDelay = 0.04f;
			}
			if (this.thunderStompPhase == 2 && this.thunderDelay < 0f)
			{
				this.global.GetComponent<scriptScreenEffects>().ScreenShake(0.8f, 1.4f);
				UnityEngine.Object.Instantiate<GameObject>(this.thunderStompAnim, base.transform.position, Quaternion.identity);
				this.thunderDelay = 0.4f;
				this.SetSpeed(-1);
				this.thunderStompPhase = 3;
			}
			if (this.thunderStompPhase == 3 && this.thunderDelay < 0f)
			{
				this.global.GetComponent<scriptScreenEffects>().CameraReset();
				this.canMove = true;
				this.thunderStomp = false;
				this.SetSpeed(-1);
				this.thunderStompPhase = 0;
			}
		}
		// The monster power button needs control, an expired menu delay and flagCanLeave. Power 0
		// toggles the follow monster's chill state. Power 1 sends it scouting and spawns a reticle
		// aimed along facing; justScout is set so EndScout later returns control. Every press
		// restarts the 0.2-second menu delay.
		if (this.global.GetComponent<scriptInputManager>().OnButtonDown("monAction") && this.canMove && this.menuDelayCount < 0f && this.global.GetComponent<scriptEventBools>().GetValue("flagCanLeave"))
		{
			int num = this.selectedMonPower;
			if (num != 0)
			{
				if (num == 1)
				{
					this.fM.GetComponent<scriptFollowMonster>().Scout();
					this.justScout = true;
					this.reticleHold = UnityEngine.Object.Instantiate<GameObject>(this.scoutReticle, base.transform.position, Quaternion.identity);
					this.reticleHold.GetComponent<scriptScoutReticle>().SetDir(this.facing);
				}
			}
			else
			{
				this.fM.GetComponent<scriptFollowMonster>().ToggleChill();
			}
			this.menuDelayCount = 0.2f;
		}
		// The use button first releases a grabbed rock and restores speed 4. Otherwise
		// selectedPower decides: 0 toggles running, 1 starts the thunder stomp, 2 swaps the held
		// object with the pouch, 3 toggles black ice and 4 launches a boat from a red dock.
		if (this.global.GetComponent<scriptInputManager>().OnButtonDown("use") && this.canMove && this.menuDelayCount < 0f)
		{
			if (this.pushing != null)
			{
				this.pushing = null;
				this.SetSpeed(4);
			}
			else
			{
				if (this.selectedPower == 0)
				{
					// Running is toggled by comparing against exactly 4, so a press at any other
					// speed, such as 8 on ice, returns to walking at 4. Running uses a 0.5-second
					// animation cycle and walking a 0.7-second one.
					if (this.playerSpeed == 4)
					{
						this.SetSpeed(8);
						this.animSpeed = 0.5f;
						this.fM.GetComponent<scriptFollowMonster>().speed = 8f;
						this.running = true;
					}
					else
					{
						this.SetSpeed(4);
						this.fM.GetComponent<scriptFollowMonster>().speed = 4f;
						this.running = false;
						this.animSpeed = 0.7f;
					}
				}
				if (this.selectedPower == 1)
				{
					this.thunderStomp = true;
					this.thunderStompPhase = 0;
				}
				if (this.selectedPower == 2)
				{
					// The pouch holds one object. A held object is hidden and stored only when the
					// pouch is empty, and an empty hand takes the pouched object back and shows
					// it. Holding something while the pouch is full does nothing.
					if (this.holding != null)
					{
						if (this.holdingPouch == null)
						{
							this.holdingPouch = this.holding;
							this.holdingTypePouch = this.holdingType;
							this.holdingPouch.SetActive(false);
							this.holding = null;
							this.holdingType = string.Empty;
						}
					}
					else if (this.holdingPouch != null)
					{
						this.holding = this.holdingPouch;
						this.holdingType = this.holdingTypePouch;
						this.holding.SetActive(true);
						this.holdingPouch = null;
						this.holdingTypePouch = string.Empty;
					}
				}
				if (this.selectedPower == 3)
				{
					if (!this.blackIce)
					{
						this.ToggleBlackIce(true, this.facing);
					}
					else
					{
						this.ToggleBlackIce(false, this.facing);
					}
				}
				// The boat leaves only when the tile two steps ahead reports exactly 1 from
				// IsPositionOpen; the move itself is one unit direction scaled by boatDistance in
				// BoatTo.
				if (this.selectedPower == 4 && this.canMove && this.redDock)
				{
					Vector3 vector = Vector3.zero;
					switch (this.facing)
					{
					case 0:
						if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + Vector3.up + Vector3.up, false) == 1)
						{
							vector = Vector3.up;
						}
						break;
					case 1:
						if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + Vector3.right + Vector3.right, false) == 1)
						{
							vector = Vector3.right;
						}
						break;
					case 2:
						if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + Vector3.down + Vector3.down, false) == 1)
						{
							vector = Vector3.down;
						}
						break;
					case 3:
						if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + Vector3.left + Vector3.left, false) == 1)
						{
							vector = Vector3.left;
						}
						break;
					}
					if (vector != Vector3.zero)
					{
						this.BoatTo(vector);
					}
				}
			}
			this.menuDelayCount = 0.2f;
		}
		// A step counts as finished only on exact equality, which MoveTowards reaches by returning
		// the target. destinationReached then makes this run once per step and shows the standing
		// pose of the facing.
		if (!this.destinationReached && base.transform.position == this.destination)
		{
			int num2 = this.facing;
			if (num2 != 0)
			{
				if (num2 != 1)
				{
					if (num2 != 2)
					{
						if (num2 == 3)
						{
							this.SetAnim("faceLeft");
						}
					}
					else
					{
						this.SetAnim("faceDown");
					}
				}
				else
				{
					this.SetAnim("faceRight");
				}
			}
			else
			{
				this.SetAnim("faceUp");
			}
			this.destinationReached = true;
		}
		// A passive player neither reads movement input nor moves toward destination, so scripted
		// targets wait until passive is cleared.
		if (!this.passive)
		{
			if (this.canMove)
			{
				this.destinationTimer -= Time.deltaTime;
				if (!this.thunderStomp)
				{
					// Input buffering: while a step is under way and at least 0.25 s of its
					// one-second timer has passed (timer below 0.75), a single held direction is
					// stored in moveBuffer. Holding two or more directions stores nothing. The
					// buffered step is taken as soon as the current one ends, even after the
					// button is released.
					if (!this.destinationReached && this.destinationTimer < 0.75f)
					{
						if (this.global.GetComponent<scriptInputManager>().OnButtonHold("up") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("down") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("right") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("left"))
						{
							this.moveBuffer = 0;
						}
						if (!this.global.GetComponent<scriptInputManager>().OnButtonHold("up") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("down") && this.global.GetComponent<scriptInputManager>().OnButtonHold("right") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("left"))
						{
							this.moveBuffer = 1;
						}
						if (!this.global.GetComponent<scriptInputManager>().OnButtonHold("up") && this.global.GetComponent<scriptInputManager>().OnButtonHold("down") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("right") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("left"))
						{
							this.moveBuffer = 2;
						}
						if (!this.global.GetComponent<scriptInputManager>().OnButtonHold("up") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("down") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("right") && this.global.GetComponent<scriptInputManager>().OnButtonHold("left"))
						{
							this.moveBuffer = 3;
						}
					}
					// A new step is chosen only at rest and off ice. Directions are tried in the
					// order up, down, left, right, so with up and left both held the player goes
					// up.
					if (!this.blackIce && this.destinationReached)
					{
						bool flag = false;
						// flag means the step is allowed. An IsPositionOpen result below 1 counts
						// as open on foot, and below 2 when riding on water; off-map areas
						// (mapBound false) skip the pixel test. While pushing, the tile two ahead
						// must be open, since the rock moves into it.
						if (this.global.GetComponent<scriptInputManager>().OnButtonHold("up") && this.menuDelayCount < 0f || this.moveBuffer == 0)
						{
							if (!this.mapBound)
							{
								flag = true;
							}
							else if (!this.waterMounted)
							{
								flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + Vector3.up, false) < 1);
								if (this.pushing != null)
								{
									flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + new Vector3(0f, 2f, 0f), false) < 1);
								}
							}
							else
							{
								flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + Vector3.up, false) < 2);
							}
							// The pixel map can pass a tile that a collider still occupies, so a
							// short raycast checks the next tile too.
							if (flag)
							{
								flag = !this.CheckPositionForCollider(Vector3.up);
							}
							// A rock moves only along the axis the player faces, vertical for up
							// and down. If the player faces sideways, or a collider sits one or
							// two tiles ahead, the step is cancelled for both player and rock.
							if (flag && this.pushing != null)
							{
								if ((this.facing == 0 || this.facing == 2) && !this.CheckPositionForCollider(Vector3.up) && !this.CheckPositionForCollider(new Vector3(Vector3.up.x * 2f, Vector3.up.y * 2f, 0f)))
								{
									this.pushing.GetComponent<classPushable>().Push(Vector3.up, true);
								}
								else
								{
									flag = false;
								}
							}
							// On an accepted step the sub-layer countdown ticks, and lastLocation
							// and oldPosition snap to the current tile centre. The follower
							// receives the previous step's direction, so it trails one step
							// behind, and destination moves one tile. destinationTimer = 1 allows
							// one second before the snap-back; at speed 4 a tile takes 0.25 s.
							if (flag)
							{
								// layerTimerToDrop counts steps after leaving sub-layer 1. From 5
								// it reaches -1 on the sixth step, which resets the draw order to
								// sub-layer 0, and at -1 it stays idle.
								if (this.layerTimerToDrop > -1)
								{
									this.layerTimerToDrop--;
									if (this.layerTimerToDrop < 0)
									{
										this.SetSubLayerGFX(0);
									}
								}
								this.lastLocation = this.LocationToGrid(base.transform.position);
								this.lastMoveCommand = this.lastMoveCommandTemp;
								this.IssueCommand(this.lastMoveCommand, (float)this.playerSpeed);
								this.lastMoveCommandTemp = 0;
								this.oldPosition = this.LocationToGrid(base.transform.position);
								this.destination = this.oldPosition + Vector3.up;
								this.destinationTimer = 1f;
								this.destinationReached = false;
							}
							// While pushing, the pose follows the current facing rather than the
							// step direction, and facing and collider are left alone, so the
							// player keeps facing the rock.
							if (this.pushing)
							{
								int num3 = this.facing;
								if (num3 != 0)
								{
									if (num3 != 1)
									{
										if (num3 != 2)
										{
											if (num3 == 3)
											{
												this.SetAnim("walkLeft");
											}
										}
										else
										{
											this.SetAnim("walkDown");
										}
									}
									else
									{
										this.SetAnim("walkRight");
									}
								}
								else
								{
									this.SetAnim("walkUp");
								}
							}
							else
							{
								this.SetAnim("walkUp");
								if (this.running)
								{
									this.SetAnim("runUp");
								}
								this.facing = 0;
								this.AdjustCollider("up");
							}
							// Mounted, the rider takes the sitting pose and the follow monster
							// plays the matching walk animation.
							if (this.mounted)
							{
								this.SetAnim("sitUp");
								this.fM.GetComponent<scriptFollowMonster>().SetAnim("walkUp");
							}
						}
						else if (this.global.GetComponent<scriptInputManager>().OnButtonHold("down") && this.menuDelayCount < 0f || this.moveBuffer == 2)
						{
							if (!this.mapBound)
							{
								flag = true;
							}
							else if (!this.waterMounted)
							{
								flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + Vector3.down, false) < 1);
								if (this.pushing != null)
								{
									flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + new Vector3(0f, -2f, 0f), false) < 1);
								}
							}
							else
							{
								flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + Vector3.down, false) < 2);
							}
							if (flag)
							{
								flag = !this.CheckPositionForCollider(Vector3.down);
							}
							if (flag && this.pushing != null)
							{
								if ((this.facing == 0 || this.facing == 2) && !this.CheckPositionForCollider(Vector3.down) && !this.CheckPositionForCollider(new Vector3(Vector3.down.x * 2f, Vector3.down.y * 2f, 0f)))
								{
									this.pushing.GetComponent<classPushable>().Push(Vector3.down, true);
								}
								else
								{
									flag = false;
								}
							}
							if (flag)
							{
								if (this.layerTimerToDrop > -1)
								{
									this.layerTimerToDrop--;
									if (this.layerTimerToDrop < 0)
									{
										this.SetSubLayerGFX(0);
									}
								}
								this.lastLocation = this.LocationToGrid(base.transform.position);
								this.oldPosition = this.LocationToGrid(base.transform.position);
								this.destination = this.oldPosition + Vector3.down;
								this.lastMoveCommand = this.lastMoveCommandTemp;
								this.IssueCommand(this.lastMoveCommand, (float)this.playerSpeed);
								this.lastMoveCommandTemp = 2;
								this.destinationTimer = 1f;
								this.destinationReached = false;
							}
							if (this.pushing)
							{
								int num4 = this.facing;
								if (num4 != 0)
								{
									if (num4 != 1)
									{
										if (num4 != 2)
										{
											if (num4 == 3)
											{
												this.SetAnim("walkLeft");
											}
										}
										else
										{
											this.SetAnim("walkDown");
										}
									}
									else
									{
										this.SetAnim("walkRight");
									}
								}
								else
								{
									this.SetAnim("walkUp");
								}
							}
							else
							{
								this.SetAnim("walkDown");
								if (this.running)
								{
									this.SetAnim("runDown");
								}
								if (this.mounted)
								{
									this.SetAnim("sitDown");
									this.fM.GetComponent<scriptFollowMonster>().SetAnim("walkDown");
								}
								this.facing = 2;
								this.AdjustCollider("down");
							}
						}
						else if (this.global.GetComponent<scriptInputManager>().OnButtonHold("left") && this.menuDelayCount < 0f || this.moveBuffer == 3)
						{
							if (!this.mapBound)
							{
								flag = true;
							}
							else if (!this.waterMounted)
							{
								// On a DiagMovement slope each horizontal step also changes row:
								// diagUpward 1 makes left go down and right go up, and 3 does the
								// reverse. From (10.5, 5.5), stepping right with diagUpward 1 ends
								// at (11.5, 6.5). The tile test uses the diagonal target, and the
								// collider raycast looks straight sideways.
								Vector3 vector = Vector3.left;
								if (this.diagMovement)
								{
									if (this.diagUpward == 1)
									{
										vector += Vector3.down;
									}
									if (this.diagUpward == 3)
									{
										vector += Vector3.up;
									}
								}
								flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + vector, false) < 1);
								if (this.pushing != null)
								{
									flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + new Vector3(vector.x * 2f, vector.y * 2f, vector.z), false) < 1);
								}
							}
							else
							{
								flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + Vector3.left, false) < 2);
							}
							if (flag)
							{
								flag = !this.CheckPositionForCollider(Vector3.left);
							}
							if (flag && this.pushing != null)
							{
								if ((this.facing == 1 || this.facing == 3) && !this.CheckPositionForCollider(Vector3.left) && !this.CheckPositionForCollider(new Vector3(Vector3.left.x * 2f, Vector3.left.y * 2f, 0f)))
								{
									this.pushing.GetComponent<classPushable>().Push(Vector3.left, true);
								}
								else
								{
									flag = false;
								}
							}
							if (flag)
							{
								if (this.layerTimerToDrop > -1)
								{
									this.layerTimerToDrop--;
									if (this.layerTimerToDrop < 0)
									{
										this.SetSubLayerGFX(0);
									}
								}
								this.lastLocation = this.LocationToGrid(base.transform.position);
								this.oldPosition = this.LocationToGrid(base.transform.position);
								this.destination = this.oldPosition + Vector3.left;
								this.lastMoveCommand = this.lastMoveCommandTemp;
								this.IssueCommand(this.lastMoveCommand, (float)this.playerSpeed);
								this.lastMoveCommandTemp = 3;
								// The same diagonal offset used for the tile test is added to the
								// destination so the step ends on the slope's next row.
								if (this.diagMovement)
								{
									if (this.diagUpward == 1)
									{
										this.destination += Vector3.down;
									}
									if (this.diagUpward == 3)
									{
										this.destination += Vector3.up;
									}
								}
								this.destinationTimer = 1f;
								this.destinationReached = false;
							}
							if (this.pushing)
							{
								int num5 = this.facing;
								if (num5 != 0)
								{
									if (num5 != 1)
									{
										if (num5 != 2)
										{
											if (num5 == 3)
											{
												this.SetAnim("walkLeft");
											}
										}
										else
										{
											this.SetAnim("walkDown");
										}
									}
									else
									{
										this.SetAnim("walkRight");
									}
								}
								else
								{
									this.SetAnim("walkUp");
								}
							}
							else
							{
								this.SetAnim("walkLeft");
								if (this.running)
								{
									this.SetAnim("runLeft");
								}
								if (this.mounted)
								{
									this.SetAnim("sitLeft");
									this.fM.GetComponent<scriptFollowMonster>().SetAnim("walkLeft");
								}
								this.facing = 3;
								this.AdjustCollider("left");
							}
						}
						else if (this.global.GetComponent<scriptInputManager>().OnButtonHold("right") && this.menuDelayCount < 0f || this.moveBuffer == 1)
						{
							if (!this.mapBound)
							{
								flag = true;
							}
							else if (!this.waterMounted)
							{
								Vector3 vector2 = Vector3.right;
								if (this.diagMovement)
								{
									if (this.diagUpward == 1)
									{
										vector2 += Vector3.up;
									}
									if (this.diagUpward == 3)
									{
										vector2 += Vector3.down;
									}
								}
								flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + vector2, false) < 1);
								if (this.pushing != null)
								{
									flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + new Vector3(vector2.x * 2f, vector2.y * 2f, vector2.z), false) < 1);
								}
							}
							else
							{
								flag = (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + Vector3.right, false) < 2);
							}
							if (flag)
							{
								flag = !this.CheckPositionForCollider(Vector3.right);
							}
							if (flag && this.pushing != null)
							{
								if ((this.facing == 1 || this.facing == 3) && !this.CheckPositionForCollider(Vector3.right) && !this.CheckPositionForCollider(new Vector3(Vector3.right.x * 2f, Vector3.right.y * 2f, 0f)))
								{
									this.pushing.GetComponent<classPushable>().Push(Vector3.right, true);
								}
								else
								{
									flag = false;
								}
							}
							if (flag)
							{
								if (this.layerTimerToDrop > -1)
								{
									this.layerTimerToDrop--;
									if (this.layerTimerToDrop < 0)
									{
										this.SetSubLayerGFX(0);
									}
								}
								this.lastLocation = this.LocationToGrid(base.transform.position);
								this.oldPosition = this.LocationToGrid(base.transform.position);
								this.destination = this.oldPosition + Vector3.right;
								this.destinationReached = false;
								this.lastMoveCommand = this.lastMoveCommandTemp;
								this.IssueCommand(this.lastMoveCommand, (float)this.playerSpeed);
								this.lastMoveCommandTemp = 1;
								if (this.diagMovement)
								{
									if (this.diagUpward == 1)
									{
										this.destination += Vector3.up;
									}
									if (this.diagUpward == 3)
									{
										this.destination += Vector3.down;
									}
								}
								this.destinationTimer = 1f;
							}
							if (this.pushing)
							{
								int num6 = this.facing;
								if (num6 != 0)
								{
									if (num6 != 1)
									{
										if (num6 != 2)
										{
											if (num6 == 3)
											{
												this.SetAnim("walkLeft");
											}
										}
										else
										{
											this.SetAnim("walkDown");
										}
									}
									else
									{
										this.SetAnim("walkRight");
									}
								}
								else
								{
									this.SetAnim("walkUp");
								}
							}
							else
							{
								this.SetAnim("walkRight");
								if (this.running)
								{
									this.SetAnim("runRight");
								}
								if (this.mounted)
								{
									this.SetAnim("sitRight");
									this.fM.GetComponent<scriptFollowMonster>().SetAnim("walkRight");
								}
								this.AdjustCollider("right");
								this.facing = 1;
							}
						}
						// A footstep sound plays on each accepted step while speed is above 4.
						if (flag && this.playerSpeed > 4)
						{
							this.global.GetComponent<scriptJukebox>().PlaySFX("sfxStep1");
						}
						// Sub-layer change after a step. On sub-layer 0, once the player is past
						// the point OnTriggerStay2D recorded, in the setter's direction and while
						// facing that way, logical sub-layer 1 is set with draw order 2. On
						// sub-layer 1, facing any other way inside a setter returns to sub-layer 0
						// with draw order 2 and starts the six-step countdown back to draw order
						// 0.
						if (this.layerSetCache != -1)
						{
							bool flag2 = false;
							if (this.subLayer == 0 && this.layerSetLoc != Vector3.zero)
							{
								if (this.layerSetLoc != Vector3.zero)
								{
									switch (this.layerSetCache)
									{
									case 0:
										if (base.transform.position.y > this.layerSetLoc.y)
										{
											flag2 = true;
										}
										break;
									case 1:
										if (base.transform.position.x > this.layerSetLoc.x)
										{
											flag2 = true;
										}
										break;
									case 2:
										if (base.transform.position.y < this.layerSetLoc.y)
										{
											flag2 = true;
										}
										break;
									case 3:
										if (base.transform.position.x < this.layerSetLoc.x)
										{
											flag2 = true;
										}
										break;
									}
									if (flag2 && this.layerSetCache == this.facing)
									{
										this.SetSubLayer(1);
										this.SetSubLayerGFX(2);
										this.layerTimerToDrop = -1;
										this.layerSetCache = -1;
										this.layerSetLoc = Vector3.zero;
									}
								}
							}
							else if (this.subLayer == 1 && this.layerSetCache != this.facing)
							{
								this.SetSubLayer(0);
								this.SetSubLayerGFX(2);
								this.layerTimerToDrop = 5;
								this.layerSetCache = -1;
								this.layerSetLoc = Vector3.zero;
							}
						}
						// Clears the buffered direction whether or not it was used, so one
						// buffered press yields at most one extra step.
						this.moveBuffer = -1;
					}
					// lastLocation is refreshed only once the player is more than 8 units from it,
					// so the bounce-back target can trail the slide by up to 8 units.
					if (this.blackIce)
					{
						if (Vector3.Distance(this.lastLocation, base.transform.position) > 8f)
						{
							this.lastLocation = base.transform.position;
						}
						// Each time the player is within 0.01 units of the target, it moves one
						// tile further along facing. A perpendicular button pressed that frame
						// adds one sideways tile, e.g. facing right and pressing up adds (1, 1).
						// If that tile is blocked the screen shakes, ice ends and the player heads
						// back to the tile centre of lastLocation.
						if (Vector3.Distance(this.destination, base.transform.position) < 0.01f)
						{
							Vector3 b = Vector3.zero;
							switch (this.facing)
							{
							case 0:
								b += Vector3.up;
								break;
							case 1:
								b += Vector3.right;
								break;
							case 2:
								b += Vector3.down;
								break;
							case 3:
								b += Vector3.left;
								break;
							}
							if (this.global.GetComponent<scriptInputManager>().OnButtonDown("up") && (this.facing == 1 || this.facing == 3))
							{
								b += Vector3.up;
							}
							if (this.global.GetComponent<scriptInputManager>().OnButtonDown("down") && (this.facing == 1 || this.facing == 3))
							{
								b += Vector3.down;
							}
							if (this.global.GetComponent<scriptInputManager>().OnButtonDown("left") && (this.facing == 0 || this.facing == 2))
							{
								b += Vector3.left;
							}
							if (this.global.GetComponent<scriptInputManager>().OnButtonDown("right") && (this.facing == 0 || this.facing == 2))
							{
								b += Vector3.right;
							}
							if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination + b, false) < 1 && !this.CheckPositionForCollider(b))
							{
								this.destinationTimer = 1f;
								this.destination += b;
							}
							else
							{
								this.global.GetComponent<scriptScreenEffects>().ScreenShake(0.4f, 0.6f);
								this.ToggleBlackIce(false, 0);
								this.destination = this.LocationToGrid(this.lastLocation);
								this.fM.GetComponent<scriptFollowMonster>().speed = (float)this.playerSpeed;
							}
						}
					}
				}
			}
			else if (this.freeWhenHitDestination && base.transform.position == this.destination)
			{
				for (int i = 0; i < this.canoe.Length; i++)
				{
					this.canoe[i].SetActive(false);
				}
				if (this.boat && this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.destination, false) > 0)
				{
					this.JumpTo(this.oldPosition);
					this.destination = base.transform.position;
				}
				this.Free();
				this.fM.GetComponent<scriptFollowMonster>().ReFollow();
				this.freeWhenHitDestination = false;
			}
			// The body moves here every non-passive frame, whatever canMove is, so targets from
			// WalkTo, FloatTo and BoatTo advance while input is off. Speed is in units per second;
			// at 8, a tile takes 0.125 s.
			base.transform.position = Vector3.MoveTowards(base.transform.position, this.destination, (float)this.playerSpeed * Time.deltaTime);
			// Snap-back: if a controlled step has not arrived when destinationTimer runs out, the
			// player is teleported to oldPosition, the tile the step started from, and turned to
			// face down.
			if (this.destinationTimer < 0f && base.transform.position != this.destination && this.canMove)
			{
				this.JumpTo(this.oldPosition);
				this.destination = base.transform.position;
				this.SetAnim("faceDown");
			}
		}
		this.menuDelayCount -= Time.deltaTime;
		this.radarTimer -= Time.deltaTime;
		// Every 3 seconds, the first time after 5, the radar picks an image. It shows 5 when
		// encounters are off, 4 when none qualifies, and otherwise the direction of the nearest
		// RandomEncounter along its larger axis. The search starts from the world point (20, 20),
		// so only encounters nearer the player than that point count. Player (10, 10) and
		// encounter (13, 11): dx 3 beats dy 1 and it lies right, giving 1.
		if (this.radarTimer < 0f)
		{
			this.radarIndex = 4;
			if (this.canEncounter)
			{
				GameObject[] array = GameObject.FindGameObjectsWithTag("RandomEncounter");
				if (array.Length > 0)
				{
					Vector3 b2 = new Vector3(20f, 20f, 0f);
					for (int j = 0; j < array.Length; j++)
					{
						if (Vector3.Distance(base.transform.position, array[j].transform.position) < Vector3.Distance(base.transform.position, b2))
						{
							b2 = array[j].transform.position;
						}
					}
					if (Mathf.Abs(b2.x - base.transform.position.x) > Mathf.Abs(b2.y - base.transform.position.y))
					{
						if (b2.x > base.transform.position.x)
						{
							this.radarIndex = 1;
						}
						else
						{
							this.radarIndex = 3;
						}
					}
					else if (b2.y > base.transform.position.y)
					{
						this.radarIndex = 0;
					}
					else
					{
						this.radarIndex = 2;
					}
				}
			}
			else
			{
				this.radarIndex = 5;
			}
			this.radarTimer = 3f;
		}
		// Pressing select or monSelect sets these counters to 2. Each icon is hidden once its
		// counter falls into its last second, about one second after the press.
		this.selectedPowerCount -= Time.deltaTime;
		if (this.selectedPowerCount > 0f && this.selectedPowerCount < 1f)
		{
			this.selectedPowerModal.GetComponent<SpriteRenderer>().enabled = false;
		}
		this.selectedMonPowerCount -= Time.deltaTime;
		if (this.selectedMonPowerCount > 0f && this.selectedMonPowerCount < 1f)
		{
			this.selectedMonPowerModal.GetComponent<SpriteRenderer>().enabled = false;
		}
		// Runs once, on the first Update. With frostbite set it stages a fixed scenario: player
		// and save point move to a set spot, music and outfit (costume 4, palette 4) change and
		// the storm starts. The party is replaced by two generated monsters, and the follow
		// monster shows the first. Without frostbite, the follow monster is set to the first party
		// monster, if there is one.
		if (!this.occured)
		{
			if (this.frostbite)
			{
				this.occured = true;
				this.JumpTo(new Vector3(502.5f, 63.5f, 0f));
				this.savePoint = new Vector3(502.5f, 63.5f, 0f);
				this.global.GetComponent<scriptJukebox>().Play("WinterStorm");
				this.ChangeOutfit(4, 4);
				this.global.GetComponent<scriptScreenEffects>().generateBirds = false;
				this.global.GetComponent<scriptScreenEffects>().generateBlowingGrass = false;
				this.global.GetComponent<scriptScreenEffects>().ToggleStorm(true);
				this.global.GetComponent<scriptMonsters>().ResetMonsters();
				this.global.GetComponent<scriptMonsters>().AddMonster(this.global.GetComponent<scriptMonsters>().GenerateEnemy(80, 47, string.Empty), true);
				this.global.GetComponent<scriptMonsters>().AddMonster(this.global.GetComponent<scriptMonsters>().GenerateEnemy(60, 45, string.Empty), true);
				int[] partyMonsters = this.global.GetComponent<scriptMonsters>().GetPartyMonsters();
				if (partyMonsters.Length > 0)
				{
					this.fM = GameObject.FindGameObjectWithTag("FollowMonster1");
					this.fM.GetComponent<scriptFollowMonster>().SetMonster(partyMonsters[0], this.global.GetComponent<scriptMonsters>().InstanceToPaletteID(partyMonsters[0]));
					this.fM.GetComponent<scriptFollowMonster>().JumpTo(base.transform.position);
				}
			}
			else
			{
				this.occured = true;
				int[] partyMonsters2 = this.global.GetComponent<scriptMonsters>().GetPartyMonsters();
				if (partyMonsters2.Length > 0)
				{
					this.fM = GameObject.FindGameObjectWithTag("FollowMonster1");
					this.fM.GetComponent<scriptFollowMonster>().SetMonster(partyMonsters2[0], this.global.GetComponent<scriptMonsters>().InstanceToPaletteID(partyMonsters2[0]));
				}
			}
		}
		// Integer Random.Range(-1, 1) returns -1 or 0, so each frame the body sits either 0.05
		// units left of struggleBase or on it, until struggleTimer expires.
		if (this.struggling)
		{
			base.transform.localPosition = this.struggleBase + new Vector3(0.05f * (float)UnityEngine.Random.Range(-1, 1), 0f, 0f);
			this.struggleTimer -= Time.deltaTime;
			if (this.struggleTimer < 0f)
			{
				this.struggling = false;
			}
		}
		if (Input.GetKeyDown(KeyCode.F7) && this.canMove && this.canMove)
		{
			this.global.GetComponent<scriptUIHandler>().ShowMessage("Alternate Gene Unlocked!", true, string.Empty, false);
			this.global.GetComponent<scriptMonsters>().customChromosomeNames[1] = "Alternate Gene";
			this.global.GetComponent<scriptMonsters>().customChromosome[1] = "010011010110010101010101";
		}
		// These key shortcuts work only while the UI handler's debugFunctions is set; K adds six
		// generated level-60 monsters to the party.
		if (this.global.GetComponent<scriptUIHandler>().debugFunctions)
		{
			if (Input.GetKeyDown(KeyCode.K) && this.canMove && this.canMove)
			{
				this.global.GetComponent<scriptMonsters>().AddMonster(this.global.GetComponent<scriptMonsters>().GenerateEnemy(10, 60, string.Empty), true);
				this.global.GetComponent<scriptMonsters>().AddMonster(this.global.GetComponent<scriptMonsters>().GenerateEnemy(24, 60, string.Empty), true);
				this.global.GetComponent<scriptMonsters>().AddMonster(this.global.GetComponent<scriptMonsters>().GenerateEnemy(34, 60, string.Empty), true);
				this.global.GetComponent<scriptMonsters>().AddMonster(this.global.GetComponent<scriptMonsters>().GenerateEnemy(15, 60, string.Empty), true);
				this.global.GetComponent<scriptMonsters>().AddMonster(this.global.GetComponent<scriptMonsters>().GenerateEnemy(4, 60, string.Empty), true);
				this.global.GetComponent<scriptMonsters>().AddMonster(this.global.GetComponent<scriptMonsters>().GenerateEnemy(78, 60, string.Empty), true);
			}
			if (Input.GetKeyDown(KeyCode.Alpha9) && this.canMove && this.global.GetComponent<scriptUIHandler>().debugFunctions && this.canMove)
			{
				this.global.GetComponent<scriptUIHandler>().ToggleCardCollection();
			}
		}
		// After flagTennaMeet, select moves to the next unlocked power. From 0 it goes to 1 with
		// flagNioLegend, else 2 with flagAppentonComplete, else 3 with flagFrobecComplete, else 4.
		// From 1 it goes to 2, 3 or 4, and from 2 to 3 or 4. 3 goes to 4, and 4 back to 0. flag3
		// stops later blocks from advancing again in the same press; at 0 with only
		// flagFrobecComplete, one press gives 3.
		if (this.global.GetComponent<scriptInputManager>().OnButtonDown("select") && this.canMove && this.menuDelayCount < 0f)
		{
			bool value = this.global.GetComponent<scriptEventBools>().GetValue("flagNioLegend");
			bool value2 = this.global.GetComponent<scriptEventBools>().GetValue("flagFrobecComplete");
			bool value3 = this.global.GetComponent<scriptEventBools>().GetValue("flagAppentonComplete");
			bool value4 = this.global.GetComponent<scriptEventBools>().GetValue("flagTennaMeet");
			if (value4)
			{
				this.selectedPowerModal.GetComponent<SpriteRenderer>().enabled = true;
				bool flag3 = false;
				if (this.selectedPower == 0 && value && !flag3)
				{
					this.selectedPowerModal.GetComponent<SpriteRenderer>().sprite = this.selectedPowerIcons[1];
					this.selectedPower = 1;
					flag3 = true;
				}
				if (this.selectedPower == 0 || this.selectedPower == 1)
				{
					if (value3 && !flag3)
					{
						this.selectedPowerModal.GetComponent<SpriteRenderer>().sprite = this.selectedPowerIcons[2];
						this.selectedPower = 2;
						flag3 = true;
					}
				}
				if (this.selectedPower == 0 || this.selectedPower == 1 || this.selectedPower == 2)
				{
					if (value2 && !flag3)
					{
						this.selectedPowerModal.GetComponent<SpriteRenderer>().sprite = this.selectedPowerIcons[3];
						this.selectedPower = 3;
						flag3 = true;
					}
				}
				if (this.selectedPower == 0 || this.selectedPower == 1 || this.selectedPower == 2 || this.selectedPower == 3)
				{
					if (!flag3)
					{
						this.selectedPowerModal.GetComponent<SpriteRenderer>().sprite = this.selectedPowerIcons[5];
						this.selectedPower = 4;
						flag3 = true;
					}
				}
				if ((this.selectedPower == 0 || this.selectedPower == 1 || this.selectedPower == 2 || this.selectedPower == 3 || this.selectedPower == 4) && !flag3)
				{
					this.selectedPowerModal.GetComponent<SpriteRenderer>().sprite = this.selectedPowerIcons[0];
					this.selectedPower = 0;
				}
				this.selectedPowerCount = 2f;
				this.menuDelayCount = 0.2f;
			}
		}
		// monSelect flips the monster power between 0 and 1, shows the matching icon, and starts
		// the same two-second icon timer and menu delay.
		if (this.global.GetComponent<scriptInputManager>().OnButtonDown("monSelect") && this.canMove && this.menuDelayCount < 0f && this.global.GetComponent<scriptEventBools>().GetValue("flagCanLeave"))
		{
			this.selectedMonPowerModal.GetComponent<SpriteRenderer>().enabled = true;
			if (this.selectedMonPower == 0)
			{
				this.selectedMonPowerModal.GetComponent<SpriteRenderer>().sprite = this.selectedMonPowerIcons[1];
				this.selectedMonPower = 1;
			}
			else if (this.selectedMonPower == 1)
			{
				this.selectedMonPowerModal.GetComponent<SpriteRenderer>().sprite = this.selectedMonPowerIcons[0];
				this.selectedMonPower = 0;
			}
			this.selectedMonPowerCount = 2f;
			this.menuDelayCount = 0.2f;
		}
		// Mounting needs the follow monster to be not free and to accept Ride. The Animator is
		// switched off, the body sprite is raised 0.1 units, and the leg renderer is kept one
		// sorting step below the body.
		if (Input.GetKeyDown(KeyCode.Alpha3) && this.canMove && this.global.GetComponent<scriptUIHandler>().debugFunctions)
		{
			Debug.Log("Attemping to ride");
			GameObject gameObject = GameObject.FindGameObjectWithTag("FollowMonster1");
			if (!gameObject.GetComponent<scriptFollowMonster>().GetFree() && gameObject.GetComponent<scriptFollowMonster>().Ride())
			{
				this.mounted = true;
				base.GetComponent<Animator>().enabled = false;
				this.playerSprite.transform.localPosition = new Vector3(0f, 0.1f, 0f);
				this.playerCarrySprite.GetComponent<SpriteRenderer>().sortingOrder = this.playerSprite.GetComponent<SpriteRenderer>().sortingOrder - 1;
			}
		}
		// Dismounting through ResetFollowMonster happens only on a tile reporting 0; anywhere else
		// it only logs.
		if (Input.GetKeyDown(KeyCode.Alpha4) && this.canMove)
		{
			if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position, false) == 0)
			{
				this.ResetFollowMonster();
			}
			else
			{
				Debug.Log("Cannot dismount monster on the water!");
			}
		}
		// With control off, the body also moves toward cutSceneMoveTowards at cutSceneMoveSpeed
		// and holds that target once reached.
		if (!this.canMove)
		{
			base.transform.position = Vector2.MoveTowards(base.transform.position, this.cutSceneMoveTowards, this.cutSceneMoveSpeed * Time.deltaTime);
			if (base.transform.position == this.cutSceneMoveTowards)
			{
				this.cutSceneMoveTowards = base.transform.position;
			}
		}
		// The menu opens only at rest. canMove is cleared directly instead of through SetCanMove,
		// so the HUD is not toggled here.
		if ((this.global.GetComponent<scriptInputManager>().OnButtonDown("enter") || Input.GetKeyDown(KeyCode.Escape)) && this.canMove && this.destinationReached)
		{
			this.global.GetComponent<scriptUIHandler>().ToggleOWMenu();
			this.CancelWalk();
			this.canMove = false;
		}
		// battleTimer counts down in seconds. When it expires with encounters on, the player in
		// control and no battle screen, a roaming encounter is placed if fewer than
		// randomEncounterCap non-independent ones exist. The timer is reset only after a spawn, so
		// a rejected spot is retried on the next frame.
		this.battleTimer -= Time.deltaTime;
		if (this.battleTimer < 0f && this.canEncounter && this.canMove && GameObject.FindGameObjectWithTag("BattleScreen") == null)
		{
			GameObject[] array2 = GameObject.FindGameObjectsWithTag("RandomEncounter");
			int num7 = 0;
			for (int k = 0; k < array2.Length; k++)
			{
				if (!array2[k].GetComponent<scriptRandomEncounter>().independent)
				{
					num7++;
				}
			}
			if (num7 < this.randomEncounterCap)
			{
				bool flag4 = false;
				int num8 = 0;
				int num9 = 0;
				// Integer Random.Range(-10, 10) yields -10 to 9. Each axis must land outside -4 to
				// 4 (11 of 20 values), so a spawn is at least 5 tiles from lastLocation on both
				// axes, e.g. offset (6, -8). The spot must report 0 with the second argument true,
				// unless the area is off-map.
				num8 = UnityEngine.Random.Range(-10, 10);
				num9 = UnityEngine.Random.Range(-10, 10);
				if (num8 > 4 || num8 < -4)
				{
					if (num9 > 4 || num9 < -4)
					{
						if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.lastLocation + new Vector3((float)num8, (float)num9, 0f), true) == 0 || !this.mapBound)
						{
							flag4 = true;
						}
					}
				}
				if (flag4)
				{
					GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.randomEncounter, this.lastLocation + new Vector3((float)num8, (float)num9, 0f), Quaternion.identity);
					// Blitz spawns chase the player and halve the delay, e.g. 12 seconds becomes 6
					// between spawns.
					if (this.blitzTraining)
					{
						gameObject2.GetComponent<scriptRandomEncounter>().SetBlitz(true, this.blitzSpree);
						gameObject2.GetComponent<scriptRandomEncounter>().chaser = true;
						this.battleTimer = (float)this.encounterDelay / 2f;
					}
					else
					{
						gameObject2.GetComponent<scriptRandomEncounter>().SetBlitz(false, false);
						if (this.mapBound)
						{
							gameObject2.GetComponent<scriptRandomEncounter>().SetCollisions(this.worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsGround, this.worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsObj);
							// curSlate names the 45-unit block of the world the player stands in,
							// e.g. position (100, 50) gives "2,1".
							gameObject2.GetComponent<scriptRandomEncounter>().curSlate = Mathf.FloorToInt(base.transform.position.x / 45f).ToString() + "," + Mathf.FloorToInt(base.transform.position.y / 45f).ToString();
						}
						this.battleTimer = (float)this.encounterDelay;
					}
				}
			}
		}
		// animBufferCount counts down from animSpeed, and the quarter it sits in picks the frame,
		// so frames play 3, 2, 1, 0. With animSpeed 0.7: 0.525–0.7 shows frame 3, 0.35–0.525 frame
		// 2, 0.175–0.35 frame 1 and below 0.175 frame 0; below zero it wraps to 0.7. Body and leg
		// sprites always change together.
		this.animBufferCount -= 1f * Time.deltaTime;
		if (this.animBufferCount < this.animSpeed * 0.25f)
		{
			this.playerSprite.GetComponent<SpriteRenderer>().sprite = this.animBuffer[0];
			this.playerCarrySprite.GetComponent<SpriteRenderer>().sprite = this.legBuffer[0];
		}
		else if (this.animBufferCount < this.animSpeed * 0.5f)
		{
			this.playerSprite.GetComponent<SpriteRenderer>().sprite = this.animBuffer[1];
			this.playerCarrySprite.GetComponent<SpriteRenderer>().sprite = this.legBuffer[1];
		}
		else if (this.animBufferCount < this.animSpeed * 0.75f)
		{
			this.playerSprite.GetComponent<SpriteRenderer>().sprite = this.animBuffer[2];
			this.playerCarrySprite.GetComponent<SpriteRenderer>().sprite = this.legBuffer[2];
		}
		else if (this.animBufferCount < this.animSpeed * 1f)
		{
			this.playerSprite.GetComponent<SpriteRenderer>().sprite = this.animBuffer[3];
			this.playerCarrySprite.GetComponent<SpriteRenderer>().sprite = this.legBuffer[3];
		}
		if (this.animBufferCount < 0f)
		{
			this.animBufferCount = this.animSpeed;
		}
		// Runs every frame no direction is held, so the walk pose never lingers at rest.
		if (this.canMove && !this.global.GetComponent<scriptInputManager>().OnButtonHold("up") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("right") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("down") && !this.global.GetComponent<scriptInputManager>().OnButtonHold("left"))
		{
			this.CancelWalk();
		}
		// Accept while mounted on land, with a surfable lead monster, looks two tiles ahead. If
		// that tile reports 2, the player rides onto it as waterMounted and waterEA loads its
		// encounter table.
		if (this.global.GetComponent<scriptInputManager>().OnButtonDown("accept") && this.canMove)
		{
			if (this.mounted && !this.waterMounted && this.global.GetComponent<scriptMonsters>().InstanceToSurfable(this.global.GetComponent<scriptMonsters>().party[0]))
			{
				Debug.Log("This monster can be surfed on");
				bool flag5 = false;
				Vector3 vector3 = Vector3.zero;
				switch (this.facing)
				{
				case 0:
					vector3 = Vector3.up * 2f;
					if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + vector3, false) == 2)
					{
						flag5 = true;
					}
					break;
				case 1:
					vector3 = Vector3.right * 2f;
					if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + vector3, false) == 2)
					{
						flag5 = true;
					}
					break;
				case 2:
					vector3 = Vector3.down * 2f;
					if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + vector3, false) == 2)
					{
						flag5 = true;
					}
					break;
				case 3:
					vector3 = Vector3.left * 2f;
					if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + vector3, false) == 2)
					{
						flag5 = true;
					}
					break;
				}
				if (flag5)
				{
					Debug.Log("there is water ahead! Moving to surf");
					this.waterMounted = true;
					this.waterEA.GetComponent<scriptEncounterArea>().FillEncounterData();
					this.FloatTo(vector3, true);
				}
			}
			// On water, accept looks ahead for a tile reporting 0. If found, the player leaves the
			// water, and the nearest encounter area on the player's layer within 100 units loads
			// its table. Then the player floats ashore.
			if (this.mounted && this.waterMounted)
			{
				Debug.Log("checking for land");
				bool flag6 = false;
				Vector3 vector4 = Vector3.zero;
				switch (this.facing)
				{
				case 0:
					vector4 = Vector3.up * 3f;
					if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + vector4, false) == 0)
					{
						flag6 = true;
					}
					break;
				case 1:
					vector4 = Vector3.right * 2f;
					if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + vector4, false) == 0)
					{
						flag6 = true;
					}
					break;
				case 2:
					vector4 = Vector3.down * 2f;
					if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + vector4, false) == 0)
					{
						flag6 = true;
					}
					break;
				case 3:
					vector4 = Vector3.left * 2f;
					if (this.worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(base.transform.position + vector4, false) == 0)
					{
						flag6 = true;
					}
					break;
				}
				if (flag6)
				{
					Debug.Log("there is land ahead! Moving to land");
					this.waterMounted = false;
					GameObject[] array3 = GameObject.FindGameObjectsWithTag("EncounterArea");
					int num11 = -1;
					float num12 = 100f;
					for (int l = 0; l < array3.Length; l++)
					{
						if (Vector3.Distance(base.transform.position, array3[l].transform.position) < num12 && array3[l].GetComponent<scriptEncounterArea>().layer == this.layer)
						{
							num12 = Vector3.Distance(base.transform.position, array3[l].transform.position);
							num11 = l;
						}
					}
					if (num11 != -1)
					{
						array3[num11].GetComponent<scriptEncounterArea>().FillEncounterData();
					}
					this.FloatTo(vector4, true);
				}
			}
		}
		// Cancel lets go of a rock: it is unparented and the reference cleared, and speed is left
		// as it was.
		if (this.global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && this.canMove && this.pushing != null)
		{
			this.pushing.GetComponent<classPushable>().ParentTo(null);
			this.pushing = null;
		}
	}

	/// <summary>
	/// Snaps to the centre of the containing tile: x and y are floored and offset by 0.5, and z is
	/// floored. (3.9, -0.2, 0) becomes (3.5, -0.5, 0); flooring sends negative coordinates to the
	/// tile below.
	/// </summary>
	private Vector3 LocationToGrid(Vector3 d)
	{
		return new Vector3
		{
			x = (float)Mathf.FloorToInt(d.x) + 0.5f,
			y = (float)Mathf.FloorToInt(d.y) + 0.5f,
			z = (float)Mathf.FloorToInt(d.z)
		};
	}

	/// <summary>
	/// Seconds between roaming-encounter spawns; SetEncounterData overwrites it along with the
	/// countdown.
	/// </summary>
	public int encounterDelay = 400;

	public GameObject battleScreen;

	/// <summary>
	/// Units per second used by MoveTowards: 4 walking, 8 running, surfing or on ice, 2 pushing, 20
	/// during the stomp drop.
	/// </summary>
	public int playerSpeed;

	public GameObject randomEncounter;

	public bool canMove = true;

	public GameObject playerSprite;

	public bool mapBound = true;

	public float movementLag = 0.02f;

	/// <summary>
	/// -1 when nothing is buffered, otherwise the facing code of the buffered step.
	/// </summary>
	private int moveBuffer = -1;

	public GameObject mainCamera;

	public int battleStartAnimDuration = 20;

	public GameObject playerCarrySprite;

	public int selectedPower;

	public GameObject selectedPowerModal;

	public Sprite[] selectedPowerIcons;

	private float selectedPowerCount;

	public GameObject selectedMonPowerModal;

	public int selectedMonPower;

	public Sprite[] selectedMonPowerIcons;

	private float selectedMonPowerCount;

	public GameObject thunderStompAnim;

	public GameObject[] blackIceAnim;

	public Texture2D[] radarImg;

	public bool canUseRadar;

	/// <summary>
	/// First radar refresh after 5 seconds, then every 3.
	/// </summary>
	private float radarTimer = 5f;

	/// <summary>
	/// Index into radarImg: 0–3 a direction in facing order, 4 nothing found, 5 encounters off.
	/// </summary>
	private int radarIndex = 4;

	/// <summary>
	/// Set by the first Update so its party setup runs once.
	/// </summary>
	private bool occured;

	public bool frostbite;

	public float battleTimer;

	public bool blitzTraining;

	public bool blitzSpree;

	public Sprite[] battleBG;

	public AudioClip jumpSFX;

	public int layer;

	public int saveLayer;

	public int subLayer;

	public int saveSubLayer;

	public bool diagMovement;

	private int diagUpward = -1;

	/// <summary>
	/// The target MoveTowards heads for each frame; exact equality with the position marks a
	/// finished step.
	/// </summary>
	private Vector3 destination;

	/// <summary>
	/// Tile centre a controlled step or boat trip started from; the snap-back and a failed landing
	/// return here.
	/// </summary>
	private Vector3 oldPosition;

	/// <summary>
	/// Seconds left for the current step before the snap-back, set to 1 per step, 50 while surfing
	/// and 4 after surfing.
	/// </summary>
	private float destinationTimer;

	private Rigidbody2D rB;

	public Texture2D[] palettes;

	public Sprite[] playerWalk;

	public Sprite[] playerSwim;

	public Sprite[] playerSet0;

	public Sprite[] playerSet1;

	public Sprite[] playerSet2;

	public Sprite[] playerSet3;

	public Sprite[] playerSet4;

	public Sprite[] playerSet5;

	public Sprite[] playerSit;

	public Sprite[] playerLegs;

	public Sprite[] playerLegsRun;

	public Sprite[] playerLegsBeast;

	public Sprite[] playerLegsBeastRun;

	public Sprite[] playerCarry;

	/// <summary>
	/// Four body frames played back by Update, filled by SetAnim and ChangeOutfit.
	/// </summary>
	private Sprite[] animBuffer = new Sprite[4];

	/// <summary>
	/// Four leg or carry frames, shown by playerCarrySprite in step with the body frames.
	/// </summary>
	private Sprite[] legBuffer = new Sprite[4];

	/// <summary>
	/// Countdown whose position within animSpeed picks the current frame.
	/// </summary>
	private float animBufferCount = 1f;

	public Sprite[] aux1;

	public GameObject waterCover;

	public int palletteId;

	public int costumeId;

	private bool running;

	private bool swimming;

	/// <summary>
	/// Reference resolution in art pixels, used to size the radar image on the real screen.
	/// </summary>
	private float screenTruePixelHeight = 160f;

	private float screenTruePixelWidth = 287f;

	/// <summary>
	/// Seconds per four-frame cycle; the run toggle sets 0.5 or 0.7.
	/// </summary>
	public float animSpeed = 1f;

	/// <summary>
	/// Facing code: 0 up, 1 right, 2 down, 3 left; starts facing down.
	/// </summary>
	private int facing = 2;

	private bool freeWhenHitDestination;

	private string battleIntro = string.Empty;

	public bool mounted;

	public bool waterMounted;

	public bool passive;

	private bool redDock;

	private GameObject redDockEA;

	public string songToPlay = string.Empty;

	public bool canEncounter;

	public GameObject waterEA;

	public string[] monsters;

	public int levelMin;

	public int levelMax;

	public GameObject global;

	public GameObject worldLoader;

	/// <summary>
	/// -1 turns off the rare-monster roll in GetEncounter.
	/// </summary>
	public int uMonId = -1;

	public string uMonVar = string.Empty;

	public int uMonPal = -1;

	private string[,] generatedMonster;

	public int randomEncounterCap;

	public int numBattles;

	public GameObject tanukrookEncounter;

	/// <summary>
	/// Starts at -1 so one entered area brings it to 0; exit handling acts below 0.
	/// </summary>
	private int tanukRookCount = -1;

	public GameObject bedCovers;

	private bool struggling;

	private float struggleTimer;

	private Vector3 struggleBase = Vector3.zero;

	public GameObject[] canoe;

	private bool boat;

	private int boatDistance;

	private Vector3 cutSceneMoveTowards;

	private float cutSceneMoveSpeed;

	public string noLeaveWarning;

	public GameObject mark;

	private bool markOn;

	public Sprite[] markSprites;

	/// <summary>
	/// Tile the last step started from; roaming encounters spawn around it and black ice bounces
	/// back to it.
	/// </summary>
	private Vector3 lastLocation;

	public GameObject fM;

	private GameObject holding;

	private GameObject holdingPouch;

	private string holdingType = string.Empty;

	private string holdingTypePouch = string.Empty;

	public Vector3 savePoint;

	public string saveSong;

	/// <summary>
	/// -1 leaves the fade idle; WarpToSafety sets 3.
	/// </summary>
	private float fadeInTimer = -1f;

	/// <summary>
	/// Starts true so no step counts as pending before the first move.
	/// </summary>
	private bool destinationReached = true;

	public GameObject breedingDemo;

	public GameObject scoutReticle;

	private GameObject reticleHold;

	public GameObject pushing;

	public bool surfing;

	private bool touchingSurf;

	private GameObject touchingSurfObj;

	private int surfPhase = -1;

	public bool blackIce;

	public bool thunderStomp;

	public int thunderStompPhase;

	private float thunderDelay;

	private GameObject followMonster;

	public GameObject shadow;

	private Vector3 shadowPos;

	/// <summary>
	/// -1 when no SubLayerSetter is pending, otherwise its direction code.
	/// </summary>
	private int layerSetCache = -1;

	private Vector3 layerSetLoc = Vector3.zero;

	/// <summary>
	/// Steps left before the draw order drops back to sub-layer 0; -1 is idle.
	/// </summary>
	private int layerTimerToDrop = -1;

	/// <summary>
	/// Debounce shared by the menu and power buttons: they need it below 0 and set it to 0.2
	/// seconds.
	/// </summary>
	private float menuDelayCount;

	public int blackIceDir = -1;

	/// <summary>
	/// Direction of the step just taken, handed to the follower as lastMoveCommand on the next
	/// step.
	/// </summary>
	private int lastMoveCommandTemp = -1;

	private int lastMoveCommand = -1;

	private bool justScout;

	public GameObject jasper2;

	public float rainTimer;

	private static Dictionary<string, int> fi;
}
