/*
 * Holds a product's price and the ingredient IDs that make it up.
 */
using UnityEngine;

[System.Serializable]
public class ProductManager : MonoBehaviour 
{
	public int price = 100;
	public int totalIngredients;
	public int[] ingredientsIDs;

}
