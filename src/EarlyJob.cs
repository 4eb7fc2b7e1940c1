/*
 * Serializable scripted-job data: a wealth tier plus liked and disliked item types.
 */
using System;
using UnityEngine;

[Serializable]
public class EarlyJob
{
	public int wealth;
	public SquareItemType[] likes;
	public SquareItemType[] dislikes;
}
