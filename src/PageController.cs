using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The command page's controller: opens and closes its pages, which the scene gives it.
/// </summary>
public class PageController : MonoSingleton<PageController>
{
	public ConstructionPage constructionPage;
	public GameObject pvpPop;

	readonly List<GameObject> openPages = new List<GameObject>();
	WorkshopType constructionType;
	bool frozen;

	protected override void Awake()
	{
		base.Awake();
		GlobalStateKeeper.Instance.EnterState(SceneState.CMDPage);
	}

	void OnDestroy()
	{
		GlobalStateKeeper.Instance.EnterState(SceneState.None);
	}

	public void ClickUpgradeHeadquarter()
	{
		ClickConstruction(WorkshopType.Headquarter);
	}

	public void ClickUpgradeArmorWorkshop()
	{
		ClickConstruction(WorkshopType.Armor);
	}

	public void ClickUpgradeAirforceWorkshop()
	{
		ClickConstruction(WorkshopType.Airforce);
	}

	public void ClickPvpPop()
	{
		if (!frozen)
		{
			Open(pvpPop);
		}
	}

	/// <summary>
	/// Closes the page on top.
	/// </summary>
	public void ClickFirstMask()
	{
		if (!frozen && openPages.Count > 0)
		{
			Close(openPages[openPages.Count - 1]);
		}
	}

	/// <summary>
	/// While frozen, the clicks do nothing.
	/// </summary>
	public void Freeze(bool freeze)
	{
		frozen = freeze;
	}

	/// <summary>
	/// Opens the building page for the building, or closes it when it is open for it.
	/// </summary>
	void ClickConstruction(WorkshopType type)
	{
		if (frozen)
		{
			return;
		}
		GameObject page = constructionPage.gameObject;
		if (openPages.Contains(page) && constructionType == type)
		{
			Close(page);
			return;
		}
		constructionType = type;
		Open(page);
		constructionPage.SetViewModel(type, CityType.Home, null, PageType.Upgrade);
	}

	void Open(GameObject page)
	{
		openPages.Remove(page);
		openPages.Add(page);
		page.SetActive(true);
	}

	void Close(GameObject page)
	{
		openPages.Remove(page);
		page.SetActive(false);
	}
}
