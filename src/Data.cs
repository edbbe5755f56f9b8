/*
 * Plain serializable fields for saved dots, blocks, props and finished games. Board entries keep
 * their cell in colRow.
 */
using UnityEngine;

[System.Serializable]
public class DataDots
{
	public bool isDouble;
}

[System.Serializable]
public class DataBlocks
{
	public Vector2 colRow;
	public int typeIndex;
	public bool isHalfRow;
	public long number;
}

[System.Serializable]
public class DataProps
{
	public Vector2 colRow;
	public int typeIndex;
	public bool isHalfRow;
}

[System.Serializable]
public class DataRecords
{
	public string date;
	public float costTim;
	public long score;
}
