/*
 * In Start, fills nameArray with three random member names of the RandomNameList enum; repeats are
 * possible.
 */
using UnityEngine;

public class RandomName : Singleton<RandomName>
{
    public string[] nameArray;
    void Start()
    {
        nameArray = new string[3];
        for (int i = 0; i < 3; i++)
        {
            int randomvalue = Random.Range(0, typeof(RandomNameList).GetEnumNames().Length);
            nameArray[i] = ((RandomNameList)randomvalue).ToString();
        }
    }
}
