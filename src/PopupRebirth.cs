/*
 * Gives the player ten seconds to continue a lost game. ShowView resets the counter and the circle
 * and starts a coroutine that counts down once a second and ends the game at zero, while Update
 * drains the circle in step. Ok retries and charges ConfigData.language.energyPrice diamonds;
 * Cancel ends the game. Each path calls HideView, and deactivating the object stops the countdown
 * coroutine, so it can't end the game afterwards.
 */
using UnityEngine; 
using System.Collections; 
using UnityEngine.UI; 
 
public class PopupRebirth : MonoBehaviour {         
    private int maxTime = 10;  
    public Text textDiamond;       
    public Image imageCircle; 
    public Image imageHeart;
    public Text textTime; 
    public Button btnOk; 
    public Button btnCancel; 
 
    void Awake() {
        textDiamond = transform.Find("ImageDiamond/diamond").GetComponent<Text>();
        imageCircle = transform.Find("Image/circle").GetComponent<Image>();
        imageHeart = transform.Find("Image/heart").GetComponent<Image>();
        textTime = transform.Find("Image/heart/time").GetComponent<Text>();

        btnOk = transform.Find("ButtonOk").GetComponent<Button>();
        btnOk.onClick.AddListener(OnOkClick);
        btnCancel = transform.Find("ButtonCancel").GetComponent<Button>();
        btnCancel.onClick.AddListener(OnCancelClick);
    } 
 
	void Update () {
        // At 0.1 per second the full circle empties in the 10 seconds the counter runs.
        imageCircle.fillAmount -= Time.deltaTime * 0.1f;
	}

    public void ShowView() {
        maxTime = 10;
        textTime.text = maxTime + string.Empty;
        textDiamond.text=FileData.GetDiamond().ToString();         
                
        imageCircle.fillAmount = 1f;
        gameObject.SetActive(true);
        StartCoroutine(setTimeCount());
    }
 
    public void HideView() { 
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Ticks once a second. At 0 it ends the game once, hides the popup and stops.
    /// </summary>
    IEnumerator setTimeCount() {
        bool ifCount = true;
       
        while(ifCount) {               
            yield return new WaitForSeconds(1f);
            maxTime--;
            textTime.text = maxTime + string.Empty;                       
            if (maxTime == 0)
            {
                ifCount = false;
                GameManager.GetSingleton().game.OverGame();
                HideView();
            }
        }
    }
    
    public void OnOkClick() {         
        GameManager.GetSingleton().game.RetryGame();
        // The negative amount deducts the price from the diamonds.
        UIManagerMain.GetSingleton().mainHall.OnDiamondChangeEvent(-ConfigData.language.energyPrice,1);      
        HideView();
    }
 
    public void OnCancelClick()  {        
        GameManager.GetSingleton().game.OverGame();
         HideView(); 
    } 
}
