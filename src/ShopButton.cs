/*
 * Shop entry for one store product. Init fills the price and amount labels from the product's
 * localized metadata. Pressing and releasing tints the label, and a click passes the product back
 * to the ShopWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;

public class ShopButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Image SelectedImage;

    public Text PriceText;
    public Text AmountText;

    Product product;
    ShopWindow shop;
    public Text text;


    /// <summary>
    /// Must run before a click, since handler_click uses product and shop.
    /// </summary>
    public void Init(Product _product, ShopWindow _shop)
    {
        product = _product;
        shop = _shop;
        PriceText.text = product.metadata.localizedPriceString;
        AmountText.text = product.metadata.localizedDescription;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        text.color = new Color32(255, 255, 255, 255);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        text.color = new Color32(200, 91, 94, 255);
    }



    public void handler_click()
    {
        shop.ButtonClicked(product);
    }
    
}
