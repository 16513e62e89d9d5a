/*
 * Holds settings only, with no methods: an X or Y axis choice, an invert flag, a sorting
 * difference of -1 and child sprite arrays.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrderByY : MonoBehaviour {

	public enum OrderByAxis
	{
		X,
		Y
	}

	public OrderByAxis axis = OrderByAxis.Y;
	public bool invert;
	public int sortingDifference = -1;
	public bool changeChildenOrders;
	public SpriteRenderer[] childernsSprite;
    public tk2dSprite[] childernsSpritetk;
	SpriteRenderer spriteRenderer;
    tk2dSprite tk2sprite;
}
