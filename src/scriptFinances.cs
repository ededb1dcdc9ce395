/*
 * Keeps a wallet balance; TakeBucks debits only when the balance covers the amount, otherwise
 * returning false unchanged.
 */
using System;
using UnityEngine;
using Random=UnityEngine.Random;

public class scriptFinances: MonoBehaviour
{
    public int wallet;
    public void AddBucks(int amt)
    {
        wallet += amt;
    }

    public bool TakeBucks(int amt)
    {
        bool flag = false;
        if (wallet >= amt)
        {
            wallet -= amt;
            flag = true;
        }
        return flag;
    }
}
