using UnityEngine;

public class MyTools : MonoBehaviour
{

	private static MyTools _refrence = null;

	public static MyTools Instance
	{
		get { return _refrence; }
	}

	void Awake()
	{
		_refrence = this;
	}

	/// <summary>
	/// Seperate seconds to Min
	/// </summary>
	/// <param name="s"></param>
	/// <returns></returns>
	public int SepMinuteFromSecond(int s)
	{
		int min = 0;
		while (s >= 60)
		{
			s -= 60;
			min++;
		}
		return min;
	}
	/// <summary>
	/// Show Second Singly As a Digit 
	/// </summary>
	/// <param name="s"></param>
	/// <returns></returns>
	public int SepSecondSingly(int s)
	{
		while (s >= 60)
		{
			s -= 60;
		}
		return s;
	}
	/// <summary>
	/// Show a Number as a double digit
	/// </summary>
	/// <param name="n"></param>
	/// <returns></returns>
	public string ShowNumberDoubleDigit(int n)
	{
		if (n >= 10)
		{
			return n.ToString();
		}
		return "0" + n.ToString();
	}
}
