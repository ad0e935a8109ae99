/*
 * Holds data for one item: labels, tech-data and material dictionaries, three table objects read
 * from CSV files, and an image loaded later. The constructor derives every file path from the id,
 * with spaces replaced by underscores, under the streaming-assets folder. Img stays null until
 * loadImg has run to completion as a Unity coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class EcoItemElement
{
	private string id;
	private int displayPanelIndex;
	private EcoLabel link;
	private EcoLabel subtitle;
	private EcoLabel info;
	private EcoLabel emailInfo;
	private Dictionary<string, EcoLabel> techData;
	private Dictionary<string, EcoLabel> materials;
	private Sprite img;

	private EcoItemElementCalcInfo generalInfoTBL;
	private EcoItemElementCalcInfo powerAttributesTBL;
	private EcoItemElementCalcInfo compairPumpsTBL;

	public EcoItemElement(string _id, int _displayImg, EcoLabel _link, EcoLabel _subtitle, EcoLabel _info, EcoLabel _emailInfo, Dictionary<string, EcoLabel> _techData, Dictionary<string, EcoLabel> _materials)
	{
		this.id = _id;
		this.displayPanelIndex = _displayImg;
		this.link = _link;
		this.subtitle = _subtitle;
		this.info = _info;
		this.emailInfo = _emailInfo;
		this.techData = _techData;
		this.materials = _materials;

		// For example, id "Pump A" gives "csv/Pump_A_allgemeine_infos.csv" under the
		// streaming-assets path; id must not be null.
		this.generalInfoTBL = new EcoItemElementCalcInfo(Application.streamingAssetsPath + "/csv/" + this.id.Replace(" ", "_") + "_allgemeine_infos.csv");
		this.powerAttributesTBL = new EcoItemElementCalcInfo(Application.streamingAssetsPath + "/csv/" + this.id.Replace(" ", "_") + "_drehzahlabhaengige_leistungsmerkmale.csv");
		this.compairPumpsTBL = new EcoItemElementCalcInfo(Application.streamingAssetsPath + "/csv/" + this.id.Replace(" ", "_") + "_vergleichspumpen.csv");
	}

	public string Id
	{
		get
		{
			return id;
		}
	}

	public int DisplayPanelindex
	{
		get
		{
			return displayPanelIndex;
		}
	}

	public EcoLabel Link
	{
		get
		{
			return link;
		}
	}

	public EcoLabel Subtitle
	{
		get
		{
			return subtitle;
		}
	}

	public EcoLabel Info
	{
		get
		{
			return info;
		}
	}

	public EcoLabel EmailInfo
	{
		get
		{
			return emailInfo;
		}
	}

	public Sprite Img
	{
		get
		{
			return img;
		}
	}

	public Dictionary<string, EcoLabel> TechData
	{
		get
		{
			return techData;
		}
	}

	public Dictionary<string, EcoLabel> Materials
	{
		get
		{
			return materials;
		}
	}

	public EcoItemElementCalcInfo GeneralInfoTBL
	{
		get
		{
			return generalInfoTBL;
		}
	}

	public EcoItemElementCalcInfo PowerAttributesTBL
	{
		get
		{
			return powerAttributesTBL;
		}
	}

	public EcoItemElementCalcInfo CompairPumpsTBL
	{
		get
		{
			return compairPumpsTBL;
		}
	}

	public IEnumerator loadImg()
	{
		// The fixed size is replaced by the picture's own size when LoadImage succeeds.
		Texture2D tex = new Texture2D(2362, 1474, TextureFormat.RGB24, false);
		string path = Application.streamingAssetsPath + "/Img/Pumps/" + this.id.Replace(" ", "_") + ".jpg";

		// Yielding a value that is not a yield instruction pauses the coroutine once before the
		// file is read.
		yield return File.Exists(path);
		// A missing file leaves the blank texture, and a sprite is still created from it.
		if (File.Exists(path)) {
			byte[] fileData = File.ReadAllBytes(path);
			tex.LoadImage(fileData);
		}

		if (tex == null)
		{
			Debug.LogError(this.id + " texture NULL!!");
			yield break;
		}

		// The sprite covers the whole texture, with its pivot at the bottom-left corner.
		this.img = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
		this.img.texture.filterMode = UnityEngine.FilterMode.Bilinear;
	}
}
