/*
 * Holds one TripleStartDetails value as an asset made from the Data/TripleChanceData menu, plus
 * serializable wrappers for int and GameObject lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName ="Data/TripleChanceData")]
public class TriplechanceSO : ScriptableObject
{
 public TripleStartDetails tripleChanceData;

}


[Serializable]
public class tripleBetClass
{
    public List<int> tripleBetList=new List<int>();
}
[Serializable]
public class tripeleBetGameObjectClass
{
    public List<GameObject> tripleGameObjects=new List<GameObject>();
}
