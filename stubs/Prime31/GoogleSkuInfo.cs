using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleSkuInfo
{
	public string title { get; set; }
	public string price { get; set; }
	public string description { get; set; }
	public string productId { get; set; }
}
