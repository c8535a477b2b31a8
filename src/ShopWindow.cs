using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopWindow : MyWindow
{
    private static Dictionary<string, int> moneyByProduct;

    public GameObject ButtonPrefab;
    public Transform ButtonsContainer;
    public Text BalanceLabel;
    
    private int attemptsToLoadStoredata = 0;
    
    // Use this for initialization, показывает баланс игрока
    IEnumerator Start()
    {
        BalanceLabel.text = GameScript.CurrentBalance.ToString();
        // After four unsuccessful retries, the shop stops waiting and shows the purchase error.
        if(attemptsToLoadStoredata >= 4)
        {
            StandartMessageScreen.Create(MessageType.ErrorWhilePurchase, transform);
            yield break;
        }

        MyStoreClass store = MyStoreClass.Instance;
        if(store.IsInitialized())
        {
            BuildList(store.Products);
        }
        else
        {
            // Each retry waits 0.3 s and then starts a fresh coroutine, which ends this one. The
            // error appears on the fifth pass, about 1.2 s after the window opens.
            attemptsToLoadStoredata++;
            yield return new WaitForSeconds(0.3f);
            StartCoroutine(Start());
        }
    }

    private void BuildList(Product[] products)
    {                           
        foreach (Product product in products ) // строим лист покупок
        {
            GameObject _continer = Instantiate(ButtonPrefab); // каждый новый элемент листа добавлем в сцену
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position.
            _continer.transform.SetParent(ButtonsContainer, false); // и выставляем его родителем окно покупок (для того что бы элемент скроллился)

            ShopButton _button = _continer.GetComponent<ShopButton>();
            _button.Init(product, this);
        }
    }

    // срабатывает при нажатии на товар (кнопку)
    public void ButtonClicked(Product product)
    {
        MyStoreClass.Instance.BuyProduct(product, PerchaseResultFunction);
    }


    // действия после процедуры покупки
    private void PerchaseResultFunction(bool result, Product product)
    {
        if (result) // если покупка товара прошла успешно выводим сообщение, добавляем средства на счет пользователя и сохраняем его
        {
            // An id not listed below gives 0, so the balance stays the same but the success
            // message still shows "0".
            int money = GetMoneyByProduct(product.definition.id);

            GameScript.CurrentBalance += money;
            GameScript.SavePlayer();
            BalanceLabel.text = GameScript.CurrentBalance.ToString();
            StandartMessageScreen.Create(MessageType.SuccesedPrchase, transform, money.ToString());
        }
        else
            StandartMessageScreen.Create(MessageType.ErrorWhilePurchase, transform);
    }
    // присваивает идентификатору товара его стоимость
    private int GetMoneyByProduct(string productId)
    {
        // Coin amounts per store product id. The ids must match the store ids exactly, because the
        // string comparison is case-sensitive.
        switch (productId)
        {
            case "free_button_01":
                return 1000;
            case "free_button_02":
                return 2500;
            case "free_button_03":
                return 6500;
            case "free_button_04":
                return 15000;
            case "free_button_05":
                return 35000;
            case "free_button_06":
                return 100000;
            case "free_button_07":
                return 8000;
        }
        return 0;
    }
}
