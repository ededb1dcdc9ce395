/*
 * Network message types for a two-player battle, built on UNet's MessageBase. BattleSync carries
 * one side's battle state toward the connection in destinationId: health, status timers, active
 * monster, party, stat bonuses, chosen move, switch and items. BattleLoss sends a prize monster
 * string to destinationId. DisconnectRequest carries no data.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BattleSync : MessageBase {
	public int destinationId;

	public float playerHP;
	public string playerStatus;
	public int[] statusTimer;
	public int selectedMonster;
	public int stockPile;
	public float monsterHealthHold;

	public float healthPerc;
	public float healthDestination;

	public bool swapping;
	public string[] party;

	//Used to calculate bonuses for atk, def, mag and res
	public float monsterAtkBonus;
	public float monsterDefBonus;
	public float monsterResBonus;
	public float monsterMagBonus;
	public float monsterSpdBonus;

	//Temp bonus
	public float tempMonsterAtkBonus;
	public float tempMonsterDefBonus;
	public float tempMonsterResBonus;
	public float tempMonsterMagBonus;
	public float tempMonsterSpdBonus;

	public string playerMoveId;
	public int playerSwitch;
	public string[] itemList;

	public bool playerDilla;
	public bool playerDillaUsed;
	public bool playerDillaOn;
}

public class BattleLoss : MessageBase {
	public int destinationId;
	public string prizeMonster;
}

public class DisconnectRequest : MessageBase { }
