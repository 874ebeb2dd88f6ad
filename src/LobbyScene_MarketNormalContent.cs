/*
 * Shows one market product card and starts its purchase. Init takes the sale data and the owning
 * panel and sets the background by grade. It hides all price labels and badges, then shows only
 * the ones the data asks for. Update keeps watching the product's end time and, once the server
 * time passes it, hides the card and has the panel refresh. SelectProduct routes a tap: reward
 * type 5 goes to the panel's feedback dialog, in-app products go to the panel's purchase, and ruby
 * or gold products ask for confirmation through whichever scene controller is present.
 */
using UnityEngine;
using ChemiJson;

public class LobbyScene_MarketNormalContent : MonoBehaviour
{
	/// <summary>
	/// This is the panel that built the card; it receives purchases, feedback requests and
	/// refreshes.
	/// </summary>
	private LobbyScene_MarketPanel m_pMarketPanel = null;

	private MarketManager.MarketSaleData m_pMarketSaleData = null;
	private bool m_isBuy = false;

	public void Init(MarketManager.MarketSaleData marketSaleData, LobbyScene_MarketPanel panel)
	{
		m_pMarketPanel = panel;
		m_pMarketSaleData = marketSaleData;

		// Grades 2 and 3 get their own backgrounds; any other grade keeps the normal one.
		transform.GetComponent<UISprite>().spriteName = "shop_contents_bg_nomal";
		if (m_pMarketSaleData.m_iGrade == 2) { transform.GetComponent<UISprite>().spriteName = "shop_contents_bg_rare"; }
		else if (m_pMarketSaleData.m_iGrade == 3) { transform.GetComponent<UISprite>().spriteName = "shop_contents_bg_uniq"; }

		transform.Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("MARKET_PRODUCT_" + m_pMarketSaleData.m_iId);

		// Every optional element starts hidden, so only the elements this product enables end up
		// visible.
		transform.Find("InAppPrice").gameObject.SetActive(false);
		transform.Find("RubyPrice").gameObject.SetActive(false);
		transform.Find("GoldPrice").gameObject.SetActive(false);
		transform.Find("Hot").gameObject.SetActive(false);
		transform.Find("Bonus").gameObject.SetActive(false);

		m_isBuy = true;

		if (m_isBuy == true)
		{
			// The buy type picks a single price label: 1 is in-app, 2 is ruby and 3 is gold. Any
			// other value leaves all prices hidden.
			if (m_pMarketSaleData.m_iBuyType == 1)
			{
				transform.Find("InAppPrice").gameObject.SetActive(true);
				// For in-app products, the AOS price string is used as a text key and shown
				// localized.
				transform.Find("InAppPrice").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText(m_pMarketSaleData.m_strAosPrice);
			}
			else if (m_pMarketSaleData.m_iBuyType == 2)
			{
				transform.Find("RubyPrice").gameObject.SetActive(true);
				transform.Find("RubyPrice").GetComponent<UILabel>().text = m_pMarketSaleData.m_strPrice;
			}
			else if (m_pMarketSaleData.m_iBuyType == 3)
			{
				transform.Find("GoldPrice").gameObject.SetActive(true);
				transform.Find("GoldPrice").GetComponent<UILabel>().text = m_pMarketSaleData.m_strPrice;
			}
		}
		else
		{
			transform.Find("InAppPrice").gameObject.SetActive(true);
			transform.Find("InAppPrice").GetComponent<UILabel>().text = "Sold Out";
		}

		transform.Find("Img").GetComponent<UISprite>().spriteName = m_pMarketSaleData.m_strImgName;
		transform.Find("Img").GetComponent<UISprite>().MakePixelPerfect();

		if (m_pMarketSaleData.m_isHot == true)
		{
			transform.Find("Hot").gameObject.SetActive(true);
		}

		if (m_pMarketSaleData.m_iBouns != 0)
		{
			transform.Find("Bonus").gameObject.SetActive(true);
			transform.Find("Bonus/Bonus").GetComponent<UILabel>().text = "+" + m_pMarketSaleData.m_iBouns;
		}

		UILabel pWarningLabel = transform.Find("Warning").GetComponent<UILabel>();

		pWarningLabel.gameObject.SetActive(true);
		// Product type 2 takes precedence over the ad-skip product's remaining-count note; any
		// other product hides the warning.
		if (m_pMarketSaleData.m_iProductType == 2)
		{
			pWarningLabel.text = LanguageManager.GetInst().GetText("MARKET_TYPE_3_WARNING");
		}
		else if (m_pMarketSaleData.m_strInAppName == "market_no_ad_3")
		{
			pWarningLabel.text = LanguageManager.GetInst().GetText("AD_SKIP_REMAIN", PlayerManager.GetInst().m_skipAdCount.ToString());
		}
		else
		{
			pWarningLabel.gameObject.SetActive(false);
		}

		transform.Find("Img").GetComponent<UISprite>().MakePixelPerfect();
	}

	void Update()
	{
		// Only product type 1 ends, and a zero ProductTypeValue1 means it has no end. Once that
		// time is earlier than the server time, the card is hidden, which also stops this Update
		// from running.
		if (m_pMarketSaleData.m_iProductType == 1 && m_pMarketSaleData.m_iProductTypeValue1 != 0 && m_pMarketSaleData.m_iProductTypeValue1 < SubUtill.GetServerTime())
		{
			gameObject.SetActive(false);
			m_pMarketPanel.RefreshPanel();
		}
	}

	public void SelectProduct()
	{
		if (m_isBuy == true)
		{
			// Reward type 5 skips the price flow and opens the panel's feedback dialog instead.
			if (m_pMarketSaleData.m_iRewardType == 5)
			{
				m_pMarketPanel.OpenBuyFeedBackPanel(m_pMarketSaleData, string.Empty);
			}
			else
			{
				// The product id is packed into JSON and passed to the confirm dialog for ruby and
				// gold purchases.
				JsonObjectCollection pIapJsonCollection = new JsonObjectCollection();
				pIapJsonCollection.Add(new JsonNumericValue("id", m_pMarketSaleData.m_iId));

				if (m_pMarketSaleData.m_iBuyType == 1)
				{
					m_pMarketPanel.BuyProduct(m_pMarketSaleData);
				}
				else if (m_pMarketSaleData.m_iBuyType == 2)
				{
					// The same card serves both the lobby and play scenes. The lobby controller is
					// tried first, then the play controller, and if neither is found nothing
					// opens.
					if (GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>() != null)
					{
						GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().
							OpenOkCancelPanel(LanguageManager.GetInst().GetText("MARKET_PRODUCT_ITEM_BUY_RUBY", m_pMarketSaleData.m_strPrice, LanguageManager.GetInst().GetText("MARKET_PRODUCT_" + m_pMarketSaleData.m_iId), string.Empty)
							, UI_OkCancel.State.MarketProductConfirm, true, pIapJsonCollection);
					}
					else if (GameObject.Find("SceneController").GetComponent<PlayScene_Controller>() != null)
					{
						GameObject.Find("SceneController").GetComponent<PlayScene_Controller>().
							OpenOkCancelPanel(LanguageManager.GetInst().GetText("MARKET_PRODUCT_ITEM_BUY_RUBY", m_pMarketSaleData.m_strPrice, LanguageManager.GetInst().GetText("MARKET_PRODUCT_" + m_pMarketSaleData.m_iId), string.Empty)
							, UI_OkCancel.State.MarketProductConfirm, true, pIapJsonCollection);
					}
				}
				else if (m_pMarketSaleData.m_iBuyType == 3)
				{
					// Gold purchases follow the ruby path but use the gold confirm text.
					if (GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>() != null)
					{
						GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().
							OpenOkCancelPanel(LanguageManager.GetInst().GetText("MARKET_PRODUCT_ITEM_BUY_GOLD", m_pMarketSaleData.m_strPrice, LanguageManager.GetInst().GetText("MARKET_PRODUCT_" + m_pMarketSaleData.m_iId), string.Empty)
							, UI_OkCancel.State.MarketProductConfirm, true, pIapJsonCollection);
					}
					else if (GameObject.Find("SceneController").GetComponent<PlayScene_Controller>() != null)
					{
						GameObject.Find("SceneController").GetComponent<PlayScene_Controller>().
							OpenOkCancelPanel(LanguageManager.GetInst().GetText("MARKET_PRODUCT_ITEM_BUY_GOLD", m_pMarketSaleData.m_strPrice, LanguageManager.GetInst().GetText("MARKET_PRODUCT_" + m_pMarketSaleData.m_iId), string.Empty)
							, UI_OkCancel.State.MarketProductConfirm, true, pIapJsonCollection);
					}
				}
			}
		}
	}
}
