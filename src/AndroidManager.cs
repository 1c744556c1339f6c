/*
 * Connects to Google Play, sets up billing, turns the store's products into Cash shop entries,
 * runs purchases, and saves or loads one cloud snapshot. The login path is a chain of one-shot
 * event handlers: Login connects, a successful connection starts billing setup, a successful setup
 * requests product details, and only that last step reports success to the login callback. Each
 * handler unsubscribes itself before acting. Each callback is stored in a field that the next
 * request of its kind overwrites. Saving writes user data as XML with a screenshot, while loading
 * keeps raw bytes until ProcessLoad parses them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using SA.Common.Pattern;

using UnityEngine.Advertisements;

public class AndroidManager : MonoBehaviour 
{
	/// <summary>
	/// Set by Awake with no duplicate check, so an instance that wakes later replaces an earlier
	/// one.
	/// </summary>
	private static AndroidManager instance; 

	/// <summary>
	/// Snapshot bytes kept from a successful load until ProcessLoad parses and clears them.
	/// </summary>
	private byte[] m_buffer;

	/// <summary>
	/// Each of these holds the caller's handler for the pending operation of its kind; a new
	/// request replaces it.
	/// </summary>
	private System.Action<bool> m_loginResult;
	private System.Action<bool> m_inappResult;
	private System.Action<bool> m_saveResult;
	private System.Action<bool> m_loadResult;
	private string m_indexName;//In-app에서 사용하는 Product Id

	/// <summary>
	/// Becomes true once product details have been retrieved, and can also be set through
	/// initStore.
	/// </summary>
	private bool m_initStore = false;
	
	public static AndroidManager Instance{get {return instance;}}
	public void Awake()
	{
		instance = this;
		m_initStore = false;
	}

	private void Start()
	{
		// Creates an empty list for every category from None up to but not including Max, so
		// product retrieval can add to the Cash list directly.
		for (ShopCategory shopCategory = ShopCategory.None; shopCategory < ShopCategory.Max; ++shopCategory)
		{
			m_shopInfoList[shopCategory] = new List<ShopInfo>();
		}
	}
	//------------Public Function------//
	public bool isLogin { get { return GooglePlayConnection.Instance.IsConnected; } }

	/// <summary>
	/// Closes the wait panel, then picks a reaction by result code: sign-in required opens the
	/// login panel, the four service codes open the update panel, and any other code reports
	/// failure.
	/// </summary>
	public void GoogleLoginError(GP_ConnectionResultCode result)
	{
		WaitPanel.Instance.ClosePanel();
		switch (result)
		{
		case GP_ConnectionResultCode.SIGN_IN_REQUIRED:
			LoginScene.Instance.m_requireLoginPanel.ShowPanel();
			break;
		case GP_ConnectionResultCode.SERVICE_INVALID:
		case GP_ConnectionResultCode.SERVICE_DISABLED:
		case GP_ConnectionResultCode.SERVICE_MISSING:
		case GP_ConnectionResultCode.SERVICE_VERSION_UPDATE_REQUIRED:
			LoginScene.Instance.m_requireUpdatePanel.ShowPanel();
			break;
		case GP_ConnectionResultCode.DEVELOPER_ERROR:
			m_loginResult(false);
			break;
		default:
			m_loginResult(false);
			break;
		}
	}
	/// <summary>
	/// Subscribes before calling Connect so the result event is not missed; the handler removes
	/// itself after the first result.
	/// </summary>
	public void Login(System.Action<bool> loginResult)
	{
		m_loginResult = loginResult;

		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayConnection.Instance.Connect();
	}

	
	/// <summary>
	/// A successful connection does not report success yet; it moves on to billing setup, and the
	/// login callback fires later from the product step.
	/// </summary>
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		if(result.IsSuccess) {
			ProcessInappProduct();
		} 
		else {
			GoogleLoginError (result.code);
		}
	}

	public void ProcessInappProduct()
	{
		AndroidInAppPurchaseManager.Client.ActionBillingSetupFinished += OnBillingConnectFinishedAction;
		AndroidInAppPurchaseManager.Client.Connect();
	}

	/// <summary>
	/// Product details are requested only after billing setup succeeds; a failure shows the store
	/// error message and reports login failure.
	/// </summary>
	void OnBillingConnectFinishedAction(BillingResult result) {
		AndroidInAppPurchaseManager.Client.ActionBillingSetupFinished -= OnBillingConnectFinishedAction;
		
		if(result.IsSuccess) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails ();

		} else {
			MessagePanel.Instance.OpenPanel (string.Empty, "StoreInitFail");
			m_loginResult(false);
			Debug.Log("Failed to OnBillingConnectFinishedAction");
		}
		
	}

	/// <summary>
	/// Builds one ShopInfo per store product, priced in Cash with a require amount of 0 and the
	/// store's localized price string. For example, SKU "crystal100" has "crystal" removed, parses
	/// to 100, and sells 100 Crystal, while "vipticket" sells 1 VipTicket.
	/// </summary>
	void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if(result.IsSuccess) {
			m_initStore = true;

			// The try wraps the whole loop, so an exception such as an SKU that does not parse
			// stops the remaining products, is only logged, and login still goes on.
			try
			{
				foreach(var product in AndroidInAppPurchaseManager.Client.Inventory.Products) 
				{
					ShopInfo copyInfo = new ShopInfo();

					copyInfo._requireIndex = Util.ChangeFromItemNameToItemIndex ("Cash");
					copyInfo._requireNum = 0f;

					int crystalNum = 1;
					if (product.SKU == "vipticket") 
					{
						copyInfo._buyIndex = Util.ChangeFromItemNameToItemIndex("VipTicket");
						ItemScript item = ScriptManager.Instance.GetItemScript(copyInfo._buyIndex);
						copyInfo._title = item._itemName;
					}
					else 
					{
						copyInfo._buyIndex = Util.ChangeFromItemNameToItemIndex("Crystal");
						crystalNum = int.Parse(product.SKU.Replace("crystal",string.Empty));
						copyInfo._title = string.Format("{0} {1}",ScriptManager.Instance.GetText ("Crystal"),product.Description);
					}

					copyInfo._buyNum = crystalNum;
					copyInfo._price = product.LocalizedPrice;
					copyInfo._discount = 0;
					copyInfo._shopCategory = ShopCategory.Cash;
					copyInfo._productId = product.SKU;

					// Entries are appended to the list that already exists.
					m_shopInfoList[ShopCategory.Cash].Add(copyInfo);
				}
			}
			catch(System.Exception e)
			{
				LogSystem.Instance.Log (e.ToString ());
			}

			// 과거에 구입한 상품중 소모되지 않은 상품이 있으면 소모처리 해버린다.
			foreach(var purchase in AndroidInAppPurchaseManager.Client.Inventory.Purchases) 
			{
				AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
			}

			m_loginResult(true);
			
		} else {
			MessagePanel.Instance.OpenPanel (string.Empty, "StoreInitFail");
			m_loginResult(false);
			Debug.Log("Failed to OnBillingConnectFinishedAction");
		}
	}

	/// <summary>
	/// Stores the SKU so the result handler can consume that same product.
	/// </summary>
	public void RequestInapp(string inappId,System.Action<bool> inappResult)
	{
		m_indexName = inappId;
		m_inappResult = inappResult;

		AndroidInAppPurchaseManager.Client.ActionProductPurchased += InappResult;
		AndroidInAppPurchaseManager.Client.Purchase(inappId);
	}

	private void InappResult(BillingResult result)
	{
		AndroidInAppPurchaseManager.Client.ActionProductPurchased -= InappResult;

		if(result.IsSuccess) 
		{
			// Consuming right after a successful purchase lets the same SKU be bought again; the
			// caller is then told the purchase succeeded.
			AndroidInAppPurchaseManager.Client.Consume(m_indexName);
			m_inappResult(true);
		}
		else 
		{
			m_inappResult(false);
			//OnPurchaseFailed
			if(result.Response == 7) 
			{
				// 아이템이 이미 구입되어있다면 한번만 지급하기 위해서 소모처리해준다.
				AndroidInAppPurchaseManager.Client.Consume(m_indexName);

			}
			else 
			{

			}
		}
	}

	//--------------------------------//
	public string GetNameGPGS()
	{
		return GooglePlayManager.Instance.player.name;
	}

	public string GetAccountGPGS()
	{
		return GooglePlayManager.Instance.player.playerId;
	}

	//------------------------------------------------------------------------//
	//	Google Play Game
	//------------------------------------------------------------------------//

	public void SaveGame(string filename, System.Action<bool> saveResult)
	{
		m_saveResult = saveResult;
		// Runs as a coroutine because the screen capture must wait for the end of the frame.
		StartCoroutine(MakeScreenshotAndSaveGameData());
	}

	
	/// <summary>
	/// Writes user data under a ROOT element and captures the full screen into an RGB24 texture. It
	/// then creates a snapshot under the fixed name that LoadGame reads, with zero played time and
	/// the XML encoded as System.Text.Encoding.Default bytes.
	/// </summary>
	IEnumerator MakeScreenshotAndSaveGameData() {
		yield return new WaitForEndOfFrame();
		
		XmlDocument loadXmlDoc = new XmlDocument();
		XmlNode rootNode = loadXmlDoc.CreateElement(string.Empty, "ROOT", string.Empty);
		loadXmlDoc.AppendChild(rootNode);
		UserInfo.Instance.GoogleSaveData(ref loadXmlDoc, ref rootNode);
		
		

		int width = Screen.width;
		int height = Screen.height;
		Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
		// ReadPixels copies from the current render target, which holds the finished frame only
		// after WaitForEndOfFrame.
		Screenshot.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		Screenshot.Apply ();

		
		long TotalPlayedTime = 0;
		string currentSaveName = "FirstTactics";
		string description = "Saved game at " + System.DateTime.Now;
		
		
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(currentSaveName, description, Screenshot, System.Text.Encoding.Default.GetBytes(loadXmlDoc.OuterXml), TotalPlayedTime);
		Destroy(Screenshot);
	}
	
	private void ActionGameSaveResult (GP_SpanshotLoadResult result) 
	{
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		if(result.IsSucceeded) 
		{
			m_saveResult(true);
		}
		else 
		{
			m_saveResult(false);
		}
	}

	/// <summary>
	/// Always asks for the fixed snapshot name that saving writes, whatever filename is passed in.
	/// </summary>
	public void LoadGame(string filename, System.Action<bool> loadResult)
	{
		m_loadResult = loadResult;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.Instance.LoadSpanshotByName("FirstTactics");
	}
	
	private void ActionGameSaveLoaded(GP_SpanshotLoadResult result) {
		GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
		if(result.IsSucceeded) 
		{
			// The bytes are only stored here; the caller runs ProcessLoad after receiving true.
			m_buffer = result.Snapshot.bytes;
			m_loadResult(true);
		}
		else 
		{
			m_loadResult(false);
		}
	}

	/// <summary>
	/// Needs a buffer filled by a successful load. It parses the bytes as XML, hands the ROOT node
	/// to UserInfo, then drops the buffer so it is not applied twice.
	/// </summary>
	public void ProcessLoad()
	{
		XmlDocument loadXmlDoc = new XmlDocument();
		MemoryStream stream = new MemoryStream (m_buffer);
		loadXmlDoc.Load (stream);
		XmlNode rootNode = loadXmlDoc.SelectSingleNode ("ROOT");
		UserInfo.Instance.GoogleLoadData(rootNode);

		m_buffer = null;
	}

	public bool initStore {
		set {
			m_initStore = value;
		}
		get {
			return m_initStore;
		}
	}

	/// <summary>
	/// The public field and the shopInfoList getter return the same dictionary, whose keys are
	/// created in Start.
	/// </summary>
	public Dictionary<ShopCategory,List<ShopInfo>> m_shopInfoList = new Dictionary<ShopCategory, List<ShopInfo>>();
	public Dictionary<ShopCategory,List<ShopInfo>> shopInfoList { get {return m_shopInfoList;}}
}
/// <summary>
/// A value type, so an assignment copies it. CopyData overwrites all nine properties from another
/// instance.
/// </summary>
public struct ShopInfo
{
	public string _title { get; set; }
	public string _price { get; set; }
	public string _productId { get; set; }
	public int _requireIndex { get; set; }
	public float _requireNum { get; set; }
	public int _buyIndex { get; set; }
	public int _buyNum { get; set; }
	public int _discount { get; set; }
	public ShopCategory _shopCategory { get; set; }

	public void CopyData(ShopInfo originData)
	{
		this._title = originData._title;
		this._price = originData._price;
		this._productId = originData._productId;
		this._requireIndex = originData._requireIndex;
		this._requireNum = originData._requireNum;
		this._buyIndex = originData._buyIndex;
		this._buyNum = originData._buyNum;
		this._discount = originData._discount;
		this._shopCategory = originData._shopCategory;
	}
}
