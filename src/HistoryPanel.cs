/*
 * Rebuilds the list each time the panel is enabled. Old rows are destroyed, and the hidden
 * template is copied once per record in descending score order. Each copy is filled with its rank,
 * date, time and score, then shown.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// A HistoryItem row per recorded game, best score first.
/// </summary>
public class HistoryPanel : BasePanel
{
	[Tooltip("记录行模板")]
	public HistoryItem itemTemplate;
	public Transform content;

	protected new void OnEnable()
	{
		base.OnEnable ();
		foreach (HistoryItem old in content.GetComponentsInChildren<HistoryItem> (true)) {
			Destroy (old.gameObject);
		}
		int rank = 0;
		foreach (DataRecords record in GameUser.Instance.dataRecordsList.OrderByDescending (r => r.score)) {
			HistoryItem item = Instantiate (itemTemplate.gameObject, content).GetComponent<HistoryItem> ();
			item.labIndex.text = (++rank).ToString ();
			item.labDate.text = record.date;
			// costTim is cast to int before dividing, so 125.7 seconds becomes 125 and shows as
			// 02:05.
			item.labSpendTim.text = ((int)record.costTim / 60).ToString ("D2") + ":" + ((int)record.costTim % 60).ToString ("D2");
			item.labScore.text = record.score.ToString ("N0");
			item.gameObject.SetActive (true);
		}
	}
}
