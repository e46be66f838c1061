// Stand-in of the in-app billing plugin (Java class jp.co.teldanor.iab.GoogleIABPlugin, reached by
// CallStatic("getInstance")). There is no store here: it answers unpaid. A purchase ends in
// CallBackBuyFailed, isPurchased is false, queryInventory answers CallBackGetProductInfoFinish.
// Answers reach the game as Unity's UnitySendMessage on the object named by setCallbackData.
// Only a test's own call to MarkPurchasedForTest makes a product count as bought.
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.teldanor.iab
{
	public sealed class GoogleIABPlugin
	{
		static readonly GoogleIABPlugin s_Instance = new GoogleIABPlugin();
		static readonly HashSet<string> s_Bought = new HashSet<string>();
		static readonly HashSet<string> s_Queried = new HashSet<string>();
		static string s_CallbackObject;

		/// <summary>For tests only: the store now reports this product as bought.</summary>
		public static void MarkPurchasedForTest(string productId)
		{
			s_Bought.Add(productId);
		}

		internal static void ResetState()
		{
			s_Bought.Clear();
			s_Queried.Clear();
			s_CallbackObject = null;
		}

		public static GoogleIABPlugin getInstance() { return s_Instance; }

		static void Report(string s) { EngineHost.Report("[billing] " + s); }

		static void Answer(string method)
		{
			Report("answer " + method);
			if (s_CallbackObject != null)
				AndroidHost.UnitySendMessage(s_CallbackObject, method, "");
		}

		public void setCallbackData(string objectName)
		{
			s_CallbackObject = objectName;
			Report("setCallbackData " + objectName);
		}

		public void init(string publicKey, AndroidJavaObject activity) { Report("init"); }

		public void unbindService() { Report("unbindService"); }

		public void purchaseProduct(string productId, string payload)
		{
			Report("purchaseProduct " + productId);
			Answer(s_Bought.Contains(productId) ? "CallBackBuyComp" : "CallBackBuyFailed");
		}

		public bool isPurchased(string productId)
		{
			bool bought = productId != null && s_Bought.Contains(productId);
			Report("isPurchased " + productId + ": " + (bought ? "true" : "false"));
			return bought;
		}

		public void consumeProduct(string productId)
		{
			Report("consumeProduct " + productId);
			Answer(productId != null && s_Bought.Remove(productId) ? "CallBackConsumeSuccess" : "CallBackConsumeFailed");
		}

		public void consumeProducts(string[] productIds)
		{
			foreach (string id in productIds ?? new string[0])
				consumeProduct(id);
		}

		public void queryInventory(string[] productIds)
		{
			Report("queryInventory " + string.Join(",", productIds ?? new string[0]));
			foreach (string id in productIds ?? new string[0])
				if (id != null)
					s_Queried.Add(id);
			Answer("CallBackGetProductInfoFinish");
		}

		// The price is known once an inventory query listed the product (the stand-in store has one price).
		public string getProductPriceText(string productId)
		{
			string text = productId != null && s_Queried.Contains(productId) ? "\u00a5100" : "";
			Report("getProductPriceText " + productId + ": " + text);
			return text;
		}
	}
}
