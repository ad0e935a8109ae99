/*
 * Compares daily and yearly energy use and cost between an existing pump and the eco pump passed
 * in. getInputs rejects a zero price. It stores the inputs, picks the compare-pump row whose P2 is
 * nearest the input power, and then calcN derives the speeds n1, n2 and n3 from the eco pump's
 * power table. calcN writes runtime, consumption and minimal speed back into every table row and
 * selects the row nearest n2. All later figures read that selected row (ecoPowerAttributes) and
 * the compare row. nextNAsRotSpeed and previousNAsRotSpeed move the selection by table index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EcoCalculation
{

	float inputPrice;
	float inputPower;
	float inputRuntimeHours;
	float inputRuntimeMonths;

	float rotationSpeed;

	//Eko NIndexe
	float n1;
	float n2;
	float n3;

	/// <summary>
	/// This is a row of CompairPumpsTBL. It stays null until getComparePump runs.
	/// </summary>
	Dictionary<string, object> comparePump = null;
	Dictionary<string, object> ecoPowerAttributes = null;

	/// <summary>
	/// Position of ecoPowerAttributes within PowerAttributesTBL, used by the next and previous
	/// stepping.
	/// </summary>
	int ecoPowerAttributeTBLIndex;

	public EcoItemElement ecoPump = null;

	/// <summary>
	/// Daily figures become period figures as day × months × 30.5; for example, 2 per day over 12
	/// months gives 732.
	/// </summary>
	float DAYS_PER_MONTH = 30.5f;
	float HOURS_PER_DAY = 24.0f;


	public EcoCalculation (EcoItemElement e)
	{
		inputPrice = inputPower = inputRuntimeHours = inputRuntimeMonths = 0f;
		ecoPump = e;
	}

	public float InputPrice{
		get{
			return inputPrice;
		}
	}

	public float InputPower{
		get{
			return inputPower;
		}
	}

	public float InputRuntimeHours{
		get{
			return inputRuntimeHours;
		}
	}

	public float InputRuntimeMonths{
		get{
			return inputRuntimeMonths;
		}
	}

	public float RotationSpeed{
		get{
			return rotationSpeed;
		}
	}

	public float N1{
		get{
			return n1;
		}
	}
	public float N2{
		get{
			return n2;
		}
	}
	public float N3{
		get{
			return n3;
		}
	}



	/// <summary>
	/// A zero price returns false and leaves the earlier inputs and results untouched.
	/// getComparePump must run before calcN, because calcN reads comparePump["Q"].
	/// </summary>
	public bool getInputs(float _inputPrice, float _inputPower, float _inputRuntimeHours, float _inputRuntimeMonths){
		if (_inputPrice == 0) {
			return false;
		}

		inputPrice = _inputPrice;
		inputPower = _inputPower;
		inputRuntimeHours = _inputRuntimeHours;
		inputRuntimeMonths = _inputRuntimeMonths;

		getComparePump ();
		calcN ();
		return true;
	}

	void calcN(){

		if (ecoPump == null) {
			Debug.LogError ("Pump not set!");
			return;
		}

		n1 = 0;
		n2 = 0;
		n3 = 0;

		// The target is 90% of the compare pump's daily use, rounded to 2 decimals. For example,
		// P1 0.05 × 8 h = 0.4, giving a target of 0.36.
		float comparePumpPower = (float)Math.Round( (powerDayComparePump () - powerDayComparePump () * 0.1f), 2);

		Dictionary<string, object> powerAttr = new Dictionary<string, object> ();
		float lastndiff = -1;
		foreach (Dictionary<string, object> attr in ecoPump.PowerAttributesTBL.List) {

			// A missing key is only logged here, and the loop carries on.
			if (!attr.ContainsKey ("Laufzeit pro Tag")) {
				Debug.LogError (ecoPump.Id + " Laufzeit pro Tag NOT FOUND");
			}
			if (!attr.ContainsKey ("Verbrauch pro Tag")) {
				Debug.LogError (ecoPump.Id + " Verbrauch pro Tag NOT FOUND");
			}
			if (!attr.ContainsKey ("Minimaldrehzahl")) {
				Debug.LogError (ecoPump.Id + "Minimaldrehzahl NOT FOUND");
			}
			if (!attr.ContainsKey ("Q")) {
				Debug.LogError (ecoPump.Id + "Q NOT FOUND");
			}
			if (!comparePump.ContainsKey ("Q")) {
				Debug.LogError (ecoPump.Id + "compPump Q NOT FOUND");
			}




			// Each row runs long enough to move the compare pump's volume, hours × Qcompare /
			// Qrow; for example, 8 × 2.0 / 4.0 = 4 h. These values overwrite the shared table
			// rows, so they stay in ecoPump.
			attr ["Laufzeit pro Tag"] = (float)Math.Round (inputRuntimeHours * Convert.ToSingle (comparePump ["Q"]) / Convert.ToSingle (attr ["Q"]), 2);
			attr ["Verbrauch pro Tag"] = (float)Math.Round (Convert.ToSingle (attr ["Laufzeit pro Tag"]) * Convert.ToSingle (attr ["P1"]), 2);


			// A row gets a minimal speed equal to its own n only when it fits into less than 24
			// hours; otherwise it gets 0.
			if (Convert.ToSingle (attr ["Laufzeit pro Tag"]) < HOURS_PER_DAY) {
				attr ["Minimaldrehzahl"] = attr["n"];
			} else {
				attr ["Minimaldrehzahl"] = 0;
			}



			// n1 is replaced when it is unset (≤ 0) or larger than this row's value. A row with 0
			// therefore resets it, and a later row can set it again.
			if ((n1 <= 0) || (n1 > Convert.ToSingle (attr ["Minimaldrehzahl"]))) {
				n1 = Convert.ToSingle (attr ["Minimaldrehzahl"]);
			}

			// n3 becomes the speed of the row whose daily use is closest to the target. A
			// lastndiff of -1 means no row has been seen yet, and ties keep the earlier row.
			if (Mathf.Abs (comparePumpPower - Convert.ToSingle (attr ["Verbrauch pro Tag"])) < lastndiff ||  lastndiff < 0) {
				lastndiff = Mathf.Abs (comparePumpPower - Convert.ToSingle (attr ["Verbrauch pro Tag"]));
				n3 = Convert.ToSingle (attr ["n"]);
			}
			// After the loop this holds the last row, which serves as the fallback for n3.
			powerAttr = attr;
		}



		if (n3 <= 0) {
			n3 = Convert.ToSingle (powerAttr ["n"]);
		}

		// calc median of n1 and n3
		float medn = ((n3 - n1) / 2 + n1);

		// Off-ten midpoints are rounded to the nearest ten, with halves going to even. For
		// example, n1 1000 and n3 2450 give 1725, then 172.5 rounds to 172, giving 1720.
		if (medn % 10 != 0) { 
			medn = (float)Math.Round (((n3 - n1) / 2 + n1) / 10d)*10;
		}


		if (medn < n1) {
			n2 = n1;
		} else{

			//find closest to medn
			float bestN = 0;
			foreach (Dictionary<string, object> attr in ecoPump.PowerAttributesTBL.List) {
				// bestN starts at 0, so a row is taken only when it is closer to medn than 0 is.
				// Ties keep the earlier row.
				if( Math.Abs(Convert.ToSingle(attr["n"]) - medn) < Math.Abs(bestN - medn)){
					bestN = Convert.ToSingle(attr["n"]);
				}
			}

			n2 = bestN;
		}

		rotationSpeed = n2;
		// Selects the row of the new speed, so every figure reads it right after getInputs.
		ecoPowerAttributes = null;
		setEcoPowerAttributesBySpeed (rotationSpeed);
	}

	//Eco Pumpe
	float powerDayEcoPump(){
		// The result is P1 × runtime of the selected row, rounded to 2 decimals; the runtime here
		// is not capped at 24 hours. It returns 0 when there is no compare pump.
		if (ecoPump == null) {
			Debug.LogError ("Pump not set!");
		}

		if (comparePump == null) {
			Debug.LogError ("comparePump not set!");
			return 0;
		}

		if (ecoPowerAttributes == null) {
			setEcoPowerAttributesBySpeed (rotationSpeed);
		}

		return (float)Math.Round( (double)Convert.ToSingle (ecoPowerAttributes ["P1"]) * (double)Convert.ToSingle (ecoPowerAttributes ["Laufzeit pro Tag"]), 2);
	}

	/// <summary>
	/// The current selection is kept unless some row is strictly closer to speed, so calcN clears
	/// it first. rotationSpeed becomes the chosen row's n, not the requested value.
	/// </summary>
	public void setEcoPowerAttributesBySpeed (float speed)
	{

		if (ecoPump == null) {
			Debug.LogError ("Pump not set!");
		}

		Dictionary<string, object> e = new Dictionary<string, object> ();

		for (int i = 0; i < ecoPump.PowerAttributesTBL.List.Count; i++) {

			e = ecoPump.PowerAttributesTBL.List [i];


			if ((ecoPowerAttributes == null) || (Math.Abs (Convert.ToSingle (e ["n"]) - speed)) < (Math.Abs (Convert.ToSingle (ecoPowerAttributes ["n"]) - speed))) {
				ecoPowerAttributes = e;
				ecoPowerAttributeTBLIndex = i;
				rotationSpeed = Convert.ToSingle (e ["n"]);
			}
		}



		string debugtext = string.Empty;
		foreach (var item in ecoPowerAttributes) {
			debugtext += item;
		}
		Debug.LogWarning (ecoPump.Id + ": " + debugtext);
		
	}

	void setEcoPowerAttributesByIndex(int index){
		if (ecoPump == null) {
			Debug.LogError (ecoPump.Id + " Pump not set!");
		}

		// An index at or past the end leaves the selection and rotationSpeed unchanged.
		if (index >= ecoPump.PowerAttributesTBL.List.Count) {
			return;
		}


		ecoPowerAttributes = ecoPump.PowerAttributesTBL.List [index];
		ecoPowerAttributeTBLIndex = index;
		rotationSpeed = Convert.ToSingle (ecoPowerAttributes ["n"]);

		string debugtext = string.Empty;
		foreach (var item in ecoPowerAttributes) {
			debugtext += item;
		}
		Debug.LogWarning (ecoPump.Id + ": " + debugtext);
	}

	/// <summary>
	/// Moves to the next table row. At the last row it logs and returns false.
	/// </summary>
	public bool nextNAsRotSpeed(){
		if (ecoPump == null) {
			Debug.LogError (ecoPump.Id + " Pump not set!");
		}

		if (ecoPowerAttributeTBLIndex < ecoPump.PowerAttributesTBL.List.Count - 1) {
			setEcoPowerAttributesByIndex (ecoPowerAttributeTBLIndex + 1);
			return true;
		}

		Debug.LogError ("no higher N than "+ rotationSpeed +" available!");
		return false;
	}

	public bool previousNAsRotSpeed(){
		if (ecoPowerAttributeTBLIndex > 0) {
			setEcoPowerAttributesByIndex (ecoPowerAttributeTBLIndex - 1);
			return true;
		} 

		Debug.LogError ("no lower N than "+ rotationSpeed +" available!");
		return false;
	}

	public float powerYearEcoPump(){
		return powerDayEcoPump () * inputRuntimeMonths * DAYS_PER_MONTH;
	}

	public float moneyYearEcoPump(){
		// For example, 732 × 25 / 100 = 183.
		return powerYearEcoPump () * inputPrice / 100.0f;
	}

	public float runningTimeDayEcoPump(){
		// Derived runtimes can exceed a day, so the value shown is capped at 24.
		if (Convert.ToSingle (ecoPowerAttributes ["Laufzeit pro Tag"]) > HOURS_PER_DAY) {
			return HOURS_PER_DAY;
		}
		return Convert.ToSingle (ecoPowerAttributes ["Laufzeit pro Tag"]);
	}

	//Old Pump

	public float powerYearExistingPump(){
		return powerDayComparePump () * inputRuntimeMonths * DAYS_PER_MONTH;
	}

	public float moneyYearExistingPump(){
		return powerYearExistingPump () * inputPrice / 100.0f;
	}

	/// <summary>
	/// The compare row is chosen lazily here; the daily use is P1 × input hours, without rounding.
	/// </summary>
	float powerDayComparePump(){

		if (comparePump == null) {
			getComparePump ();
		}
		return Convert.ToSingle (comparePump ["P1"]) * inputRuntimeHours;
	}

	/// <summary>
	/// Picks the row whose P2 is nearest inputPower, and ties keep the earlier row. With input 0.5,
	/// rows 0.45 and 0.6 give 0.45. An empty table leaves comparePump null.
	/// </summary>
	void getComparePump(){

		if (ecoPump == null) {
			Debug.LogError ("Pump not set!");
		}

		if (inputPower == 0) {
			Debug.LogError ("inputPower not set!");
		}

		if (ecoPump == null) {
			return;
		}

		comparePump = null;

		Dictionary<string, object> comp = new Dictionary<string, object>();
		for (int i = 0; i < ecoPump.CompairPumpsTBL.List.Count; i++) {

			comp = ecoPump.CompairPumpsTBL.List [i];


			if (!comp.ContainsKey("P2")) {
				Debug.LogError (ecoPump.Id + "compPump P2 NOT FOUND");
			}

			float tempPower = Convert.ToSingle (comp ["P2"]);
			if ((comparePump == null) || (Math.Abs (tempPower - inputPower) < Math.Abs (Convert.ToSingle (comparePump ["P2"]) - inputPower))) {
				comparePump = comp;
			}

		}


	}

	public float getNoise(){
		return Convert.ToSingle (ecoPowerAttributes ["Lp"]);
	}

	public float getPayback(){
		if (ecoPump == null) {
			Debug.LogError ("Pump not set!");
		}

		Dictionary<string, object> gi = ecoPump.GeneralInfoTBL.List[0];

		// Purchase price divided by the yearly saving. With no saving the float division gives
		// infinity, and a negative saving gives a negative result.
		return Convert.ToSingle(gi ["Kaufpreis"]) / (moneyYearExistingPump () - moneyYearEcoPump ());
	}

	public float getP1()
	{
		// P1 is scaled by 1000 for display; before the first calculation no speed is chosen and P is 0.
		if (ecoPowerAttributes == null) {
			return 0;
		}
		return Convert.ToSingle (ecoPowerAttributes ["P1"]) * 1000;
	}



	/// <summary>
	/// Only the last table row is checked. After calcN, a value of 0 there means even that row
	/// needs at least 24 hours per day.
	/// </summary>
	public bool notEnoughPower()
	{
		Dictionary<string, object> last = ecoPump.PowerAttributesTBL.List[ecoPump.PowerAttributesTBL.List.Count - 1];

		if (Convert.ToSingle (last ["Minimaldrehzahl"]) <= 0) {
			Debug.LogError ("NOT ENOUGH POWER");
			return true;
		}
		return false;
	}
}
