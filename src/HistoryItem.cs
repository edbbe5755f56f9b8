/*
 * Holds Inspector-assigned references to one row's background image and its rank, date, time and
 * score texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryItem : MonoBehaviour
{
	[Tooltip("底图预制体")]
	public Image imgBottom;
	[Tooltip("排名预制体")]
	public Text labIndex;
	[Tooltip("日期预制体")]
	public Text labDate;
	[Tooltip("消耗时间预制体")]
	public Text labSpendTim;
	[Tooltip("分值预制体")]
	public Text labScore;
}
