//POCO script that holds the UI labels and values of one item sold in the coins shop

using UnityEngine;

[System.Serializable]
public class ItemPurchase
{
	public UILabel priceLabel;
	public UILabel numItemsLabel;
	public int numItems;
	public float price; // shown with "€" when there is no store
}
