/*
 * Holds difficulty and randomizer settings as public ints, plus a seed that stays -1 until
 * generated.
 */
using UnityEngine;

public class scriptDifficulties : MonoBehaviour {

	private int rngSeed = -1;
	public int tamerAI;
	public int itemLoss;
	public int healingCost;
	public int levellingMode;
	public int fleeChance;
	public int randomizeStarter;
	public int randomizeColors;
	public int randomizeTypes;

	public void GenerateRNGSeed(){
		// The integer upper bound is exclusive, so seeds fall from 1000 to 9998.
		rngSeed = Random.Range(1000,9999);
	}
	private void SetRNGSeed(int rS){
		rngSeed = rS;
	}
	public int GetRNGSeed(){
		return rngSeed;
	}

	public string SerializeOptions(){
		return string.Empty;
	}

	public void LoadOptions(string o){

	}
}
