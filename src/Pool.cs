/*
 * Pre-creates count items in Awake, all parented under poolTransform and deactivated, then hands
 * out inactive ones in round-robin order.
 */
using UnityEngine;

// T must be a type compitable with Fish class

public class Pool<T> : MonoBehaviour where T : Fish
{
	public Transform poolTransform;
	
	public T sample;
	public GameObject prefab;
	public T[] items;
	public int count;
	string nameFormat;
	
	void _MakePool()
	{
		items = new T[count];
		nameFormat = "Item";
		for (int i = 0; i < count; i++)
		{
			// Slot 0 reuses sample when one is given, and its name becomes the prefix, so a sample
			// named Note gives Note1, Note2.
			if(i == 0 && sample != null)
			{
				items[0] = sample;
				nameFormat = sample.name;
			}
			else
			{
				items[i] = GameObject.Instantiate(prefab).GetComponent<T>();
				items[i].name = nameFormat + i;
			}
			items[i].myGameObject = items[i].gameObject;
			items[i].transform.SetParent(poolTransform);
			items[i].Deactivate();
		}
	}
	
	protected void Awake()
	{
		_MakePool();
	}

	public T GetFreeItem()
	{
		int probes = 0;
		// The search resumes after the last returned index and wraps to 1, so items[0] is never
		// handed out. After loopCountLimit probes (10 by default) find no inactive item, it
		// returns null.
		while ((++probes) <= loopCountLimit)
		{
			index ++;
			if (index >= items.Length)
			{
				index = 1;
			}
			
			if (!items[index].IsActive)
			{
				return items[index];
			}
		}
		
		Debug.LogError(name + " after " + probes + " search couldn't find a inactive item", this);
		
		return null;
	}

	public void ResetMyPool ()
	{
		for (int i = 0 ; i < items.Length ; i++)
		{
			items[i].Deactivate();
		}
	}

	public void SetPointSpeed (float speed,int Line)
	{
		for (int i = 0 ; i < items.Length ; i ++)
		{
			items[i].GetComponent<PointScript>().SetAnimatorSpeed(speed,Line);
		}
	}
	
	int index;
	public int loopCountLimit = 10;
}
