using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Store : UnityEngine.MonoBehaviour
{
	public static Store Instance { get; set; }
	public BuyFullVersionPanel BuyFullVersionPanel { get; set; }
	public ShopUI ShopUI { get; set; }
	public void Initialize() { throw new System.NotImplementedException(); }
	public static bool OwnsProduct(string productId) { throw new System.NotImplementedException(); }
	public static void SaveProduct(string productId) { throw new System.NotImplementedException(); }
	public static void Consume(string productId) { throw new System.NotImplementedException(); }
	public static void Purchase(string productId) { throw new System.NotImplementedException(); }
	public static void Query() { throw new System.NotImplementedException(); }
}
