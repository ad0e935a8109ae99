/*
 * Holds inspector references for an item display's buttons and N and P texts in two layout
 * variants. It has no behaviour of its own, and nIndex starts at 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class EcoItemDisplay : MonoBehaviour
{

	public Button up;
	public Button down;
	public Text displayNText;
	public Text displayPText;

	[Header("Variant 1")]
	public Button n1;
	public Button n2;
	public Button n3;
	public bool hasLEDs;

	[Header("Variant 2")]
	public Text nText;
	public Button nextNBtn;
	public Button prevBtn;

	[Header("Extra")]
	public Button info;

	public int nIndex = 2;

	// Update is called once per frame
	void Update()
	{

	}
}
