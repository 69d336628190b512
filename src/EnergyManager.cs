/*
 * Tracks a regenerating energy value stored in PlayerPrefs. Timestamps are whole seconds computed
 * from DateTime ticks and split across two int keys. A polling coroutine running once a second
 * asks Check2 how many whole recharge periods have passed. Check2 moves LastEnergyDeliverTime
 * forward by those periods, and the coroutine then adds that much energy, up to EnergyMax.
 * TimeToEnother and CurrentTicketTime report the time left until the next recharge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;



public class EnergyManager : MonoBehaviour {

	public int DivideLongValue;
	public int EnergyMax;
	public int ReChargeTime;

	/// <summary>
	/// Split so that a long seconds value fits PlayerPrefs' int storage: value = Part1 ×
	/// DivideLongValue + Part2. Example: DivideLongValue 100000 and 63800000123 seconds store
	/// 638000 and 123. Missing keys default to the current time, split the same way.
	/// </summary>
	public long TimeFirst
	{
		get
		{
			long nowSeconds = ConvertToSecond(System.DateTime.Now.Ticks);
			return PlayerPrefs.GetInt("TimeFirstPart1",(int)(nowSeconds / DivideLongValue)) * (long)DivideLongValue + PlayerPrefs.GetInt("TimeFirstPart2",(int)(nowSeconds % DivideLongValue));
		}

		set
		{
			PlayerPrefs.SetInt("TimeFirstPart1",(int)(value / DivideLongValue));
			PlayerPrefs.SetInt("TimeFirstPart2", (int)(value % DivideLongValue));
		}
	}

	public long LastEnergyDeliverTime{
		get
		{
			long nowSeconds = ConvertToSecond(System.DateTime.Now.Ticks);
			return PlayerPrefs.GetInt("LastEnergyDeliverTimePart1",(int)(nowSeconds / DivideLongValue)) * (long)DivideLongValue + PlayerPrefs.GetInt("LastEnergyDeliverTimePart2",(int)(nowSeconds % DivideLongValue));

		}
		set
		{
			PlayerPrefs.SetInt("LastEnergyDeliverTimePart1",(int)(value / DivideLongValue));
			PlayerPrefs.SetInt("LastEnergyDeliverTimePart2", (int)(value % DivideLongValue));
		}
	}

	public int EnergyValue
	{
		get
		{
			// While VelmeRel.Alraren.IsRegistered is true, energy always reads 100, whatever is
			// stored.
			if(VelmeRel.Alraren.IsRegistered)
			{
				return 100;
			}
			return PlayerPrefs.GetInt("EnergyValue",100);
		}

		set
		{
			PlayerPrefs.SetInt("EnergyValue",value);
		}
	}


	public string TimeToEnother()
	{

		if(EnergyValue >= EnergyMax)
		{
		return("Your Energy Is Max");
		}
		else
		{
				// Shows the remaining time as minutes : seconds. Example: ReChargeTime 300 and 150
				// seconds elapsed leave 150, shown as "2 : 30".
				return(
				ConvertToHour((int)(ReChargeTime - (ConvertToSecond(System.DateTime.Now.Ticks) - LastEnergyDeliverTime))).ToString() +" : "+
				    ConvertToSecond((int)(ReChargeTime - (ConvertToSecond(System.DateTime.Now.Ticks) - LastEnergyDeliverTime))).ToString()
				    ); 
		}
	}

	public int CurrentTicketTime()
	{
		return((int)(ReChargeTime - (ConvertToSecond(System.DateTime.Now.Ticks) - LastEnergyDeliverTime))); 	
	}

	public int ConvertToHour(int s)
	{
		return s / 60;
	}

	/// <summary>
	/// Returns the remainder after whole minutes; it is not a tick conversion, which the long
	/// overload below performs.
	/// </summary>
	public int ConvertToSecond(int s)
	{
		return s - ConvertToHour(s) * 60;
	}

	private long _nowTime;

	private bool _canCheck;

	private static EnergyManager _refrence = null;

	public static EnergyManager Instance
	{
		get
		{
			return _refrence;
		}
	}
	
	void Awake()
	{
		_refrence = this;
	}

	// Use this for initialization
	void Start () {
	

		// GetInt returns 0 for a missing key, so a first run stamps both times with the current
		// time.
		if(PlayerPrefs.GetInt ("TimeFirstPart1") == 0)
		{
			TimeFirst = ConvertToSecond(System.DateTime.Now.Ticks);
		}

		if(PlayerPrefs.GetInt("LastEnergyDeliverTimePart1") == 0)
		{
			LastEnergyDeliverTime = ConvertToSecond(System.DateTime.Now.Ticks);
		}

		_canCheck = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (_canCheck) {
			_canCheck = false;
			StartCoroutine(WaitForCheck(1f));
		}

	}

	IEnumerator WaitForCheck(float s)
	{
		yield return new WaitForSeconds(s);
		_canCheck = true;
		// Elapsed time is used up even when energy is full, so time spent at the maximum is not
		// saved for later.
		int recharges = Check2 ();

		if (recharges > 0) {
			if (EnergyValue < EnergyMax) {
				// Otherwise the value is clamped: energy 98, maximum 100 and 5 recharges give 100.
				if (EnergyValue + recharges <= EnergyMax) {
					AddEnergy (recharges);
				} else {
					EnergyValue = EnergyMax;
				}

			}
		}
	}

	public int Check2()
	{

		// Example: ReChargeTime 300 and 750 seconds since the last delivery give 2 recharges; the
		// stamp moves 600 seconds and keeps the 150-second remainder toward the next one.
		int recharges = (int)((ConvertToSecond (System.DateTime.Now.Ticks) - LastEnergyDeliverTime) / ReChargeTime);

		LastEnergyDeliverTime += recharges * ReChargeTime;

		return recharges;
	}
	
	private long ConvertToSecond(long n)
	{
		return(n / System.TimeSpan.TicksPerSecond);
	}

	private int ConvertMinuteToSecond(int n)
	{
		return n * 60;
	}

	private int ConvertSecondToMinute(int n)
	{
		return n / 60;
	}

	public void AddEnergy(int amount)
	{
		EnergyValue += amount;
	}

	public bool CanUseEnergy(int amount)
	{
		// Reports whether spending amount would leave energy at zero or above; it does not deduct
		// anything.
		if(EnergyValue-amount >= 0)
		{
			return true;
		}

		Debug.Log("Not Enough Energy!");
		return false;
	}

	public void UseEnergy(int amount)
	{
		EnergyValue -= amount;
	}

}
