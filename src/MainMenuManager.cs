using UnityEngine;
using AlleTro;


public class MainMenuManager : MonoBehaviour
{
	//Attribs
	public GameObject optionsMenuRoot;
	public GameObject mainMenuRoot;
	public GameObject shopMenuRoot;
	public GameObject backgroundRoot;
	public GameObject topBarRoot;
	public GameObject MoreGamesBadgeLabel;
	public GameObject MoreGamesBadgeSprite;

	public Transform[] lifeUpgradeSprites;
	public Transform[] powerUpgradeSprites;
	public Transform[] fuelUpgradeSprites;
	public Transform[] controlUpgradeSprites;

	//Vars
	private int indexSelectedCar;
	public UILabel coinsLabel;
	public UILabel premiumCoinsLabel;
	public GameObject topBarButton;
	public UILabel carPrice; //texto que indica el precio del auto
	public GameObject playArrow; //panel que indica si el auto está desbloqueado
	public UIButton playButton;
	public GameObject premiumCoinIcon;
	public GameObject coinIcon;
	public GameObject soundOn;
	public GameObject soundOff;
	
	public Transform[] cameraPositions;
	private Transform nextCamPosition;
	public bool canMove;
	private float currTime;
	private bool canPlay;
	
	public GameObject watchReplayButton;

	private MainMenuSoundController mMSController;
	private CarsPurchasesManager cPurchases;

	/**
	 *	Cuando se inicia la scena del menu principal, establece las funciones, seteando coins actuales y la posicion inicial
	 *	la de camara 
	*/
	void Start ()
	{
		Time.timeScale = 1; //controla el tiempo en escena, necesario para pausar por completo
		
		//Seteos iniciales del Menu Principal
		SingletonManager.Instance.mainMenu = this;
		
		EnableMainMenu_Button();
		
		//Comprobaciones de coches y modificaciones
		indexSelectedCar = SingletonManager.Instance.indexSelectedCar;
		CheckCarProperties();
		
		//Comprobación de camara
		Camera.main.transform.position = cameraPositions[indexSelectedCar].position;
		canMove = true;
		nextCamPosition = cameraPositions[indexSelectedCar];
		
		//Referencia al script manejador de compras del componente CarsPurchasesManager
		cPurchases =  GameObject.Find("CarPurchasesManager").GetComponent<CarsPurchasesManager>();
		
		//Manejador de Sonido
		mMSController = this.GetComponent<MainMenuSoundController>();
		mMSController.ChangeCarEngineSound(SingletonManager.Instance.indexSelectedCar);
		
		SingletonManager.Instance.audioManager.SceneNeedsMute();
		CheckInitAudio();
	}

	/**
	 * 	Actualiza en cada frame la posición de la cámara
	*/
	void Update ()
	{
		//verifica si la camara ha terminado su movimiento a otro auto, de modo que si no está activo lo activa
		if((nextCamPosition.position - Camera.main.transform.position).magnitude > 0.1f)
		{
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, nextCamPosition.position, currTime * 0.25f);
			currTime += Time.deltaTime;
		}
		else
		{
			if(mainMenuRoot.activeSelf && !canMove)
			{
				playButton.enabled = true;
				CheckCarProperties();
				canMove = true;
				currTime = 0;
			}
		}
	}

	/**
	 * Establece la cantidad de Coins (o monedas) totales acumuladas
	*/
	private void SetCoins()
	{
		coinsLabel.text = SingletonManager.Instance.CoinsEarned.ToString();
		premiumCoinsLabel.text = SingletonManager.Instance.PremiumCoinsEarned.ToString();
	}
	
	public void EnableOptions_Button()
	{
		optionsMenuRoot.SetActive(true);
		backgroundRoot.SetActive(true);
		SingletonManager.Instance.RefreshPanelNGUI(optionsMenuRoot);
		SingletonManager.Instance.audioManager.SwitchSoundSprites(soundOn, soundOff);
		
		mainMenuRoot.SetActive(false);
		shopMenuRoot.SetActive(false);
		DisableTopBar();
		
		canMove = false;
		
		SingletonManager.Instance.GABridge.logScreenGoogleAnalytics("Options Menu");
	}
	
	public void EnableMainMenu_Button()
	{
		mainMenuRoot.SetActive(true);
		
		//si hay propagandas nuevas de play haven, las muestra
		if(SingletonManager.Instance.Badge > 0)
		{
			MoreGamesBadgeLabel.SetActive(true);
			MoreGamesBadgeSprite.SetActive(true);
			MoreGamesBadgeLabel.GetComponent<UILabel>().text = SingletonManager.Instance.Badge.ToString();
		}
		else
		{
			MoreGamesBadgeLabel.SetActive(false);
			MoreGamesBadgeSprite.SetActive(false);
		}
		
		SingletonManager.Instance.RefreshPanelNGUI(mainMenuRoot);
		
		optionsMenuRoot.SetActive(false);
		shopMenuRoot.SetActive(false);
		backgroundRoot.SetActive(false);
		
		EnableTopBar();
		
		SetCoins();
		//logger GA
		SingletonManager.Instance.GABridge.logScreenGoogleAnalytics("Main Menu");
	}

	/**
	 * 	Cuando se invoca, actualiza el valor de la insignia de advertencias de más juegos
	*/
	public void UpdateBadge()
	{
		MoreGamesBadgeLabel.SetActive(true);
		MoreGamesBadgeSprite.SetActive(true);
		MoreGamesBadgeLabel.GetComponent<UILabel>().text = SingletonManager.Instance.Badge.ToString();
	}
	
	public void EnableShop_Button()
	{
		shopMenuRoot.SetActive(true);
		backgroundRoot.SetActive(true);
		SingletonManager.Instance.RefreshPanelNGUI(shopMenuRoot);
		
		mainMenuRoot.SetActive(false);
		optionsMenuRoot.SetActive(false);
		DisableTopBar(false);
		
		canMove = false;
		
		SingletonManager.Instance.GABridge.logScreenGoogleAnalytics("Coins Menu");
	}
	
	private void EnableTopBar()
	{
		topBarRoot.SetActive(true);
		topBarButton.SetActive(true);
		SingletonManager.Instance.RefreshPanelNGUI(topBarRoot);
	}
	
	private void DisableTopBar(bool complete = true)
	{
		if(complete) topBarRoot.SetActive(false);
		else topBarButton.SetActive(false);
	}
	
	/**
	 * Carga la escena de seleccion de nivel si hay un auto comprado u otra si no lo hay. Altera el efecto de sonido de drive si
	 * el auto está bloqueado o no
	*/
	public void LoadSelectLevelMenu()
	{
		if(FindObjectOfType<ScreenFadeInOut>() == null) {
			Debug.LogWarning("No se encuentra el ScreenFadeInOut añadido a la escena");
		}else {					
			if(canPlay) //si se ha comprado y puede jugar
			{
				canMove = false;
				SingletonManager.Instance.indexSelectedCar = indexSelectedCar;
				if(SingletonManager.Instance.IsFirstTimePlaying == 1)
				{
					SingletonManager.Instance.indexSelectedLevel = 1;
					FindObjectOfType<ScreenFadeInOut>().FadeOut(SingletonManager.Instance.indexSelectedLevel);
				}
				else
				{
					FindObjectOfType<ScreenFadeInOut>().FadeOut("SelectLevel");
				}	
			}
			else //si no se ha comprado
			{
				//realiza la transacción dependiendo de si el jugador tiene la cantidad necesaria
				if (cPurchases.TryToPurchase(indexSelectedCar)) 
				{
					SetCoins();
					CheckIfCanPlay(-1);
					string[] carsNames = new string[]{"Brown (First Car)", "Yellow (Second Car)", "Green (Third Car)"};
					string carNameTemp = carsNames[indexSelectedCar-1];
					SingletonManager.Instance.GABridge.logEventGoogleAnalytics("Car Purchased", carNameTemp.ToString());
				}
			}
		}
	}
	
	/**
	 * Comprueba todas las propiedades del auto sobre el cual está sobre de la cámara
	*/
	public void CheckCarProperties()
	{
		//Deshabilito todas las tuercas y rellena primero las del auto 00
		for(int i = 0; i < lifeUpgradeSprites.Length; i++) {
			lifeUpgradeSprites[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < powerUpgradeSprites.Length; i++) {
			powerUpgradeSprites[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < fuelUpgradeSprites.Length; i++) {
			fuelUpgradeSprites[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < controlUpgradeSprites.Length; i++) {
			controlUpgradeSprites[i].gameObject.SetActive(false);
		}
		
		//Habilita las tuercas que están desbloqueadas del auto sobre el cual está parado
		switch(indexSelectedCar){
			case 0: //modifica el primer auto
				CheckIfCanPlay(SingletonManager.Instance.Car00Purchased);
				if(SingletonManager.Instance.Car00Life > 0) lifeUpgradeSprites[SingletonManager.Instance.Car00Life-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car00Power > 0) powerUpgradeSprites[SingletonManager.Instance.Car00Power-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car00Fuel > 0) fuelUpgradeSprites[SingletonManager.Instance.Car00Fuel-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car00Control > 0) controlUpgradeSprites[SingletonManager.Instance.Car00Control-1].gameObject.SetActive(true);
			break;
			case 1: //modifica el segundo auto
				CheckIfCanPlay(SingletonManager.Instance.Car01Purchased);
				if(SingletonManager.Instance.Car01Life > 0) lifeUpgradeSprites[SingletonManager.Instance.Car01Life-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car01Power > 0) powerUpgradeSprites[SingletonManager.Instance.Car01Power-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car01Fuel > 0) fuelUpgradeSprites[SingletonManager.Instance.Car01Fuel-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car01Control > 0) controlUpgradeSprites[SingletonManager.Instance.Car01Control-1].gameObject.SetActive(true);
			break;
			case 2: //modifica el tercer auto
				CheckIfCanPlay(SingletonManager.Instance.Car02Purchased);
				if(SingletonManager.Instance.Car02Life > 0) lifeUpgradeSprites[SingletonManager.Instance.Car02Life-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car02Power > 0) powerUpgradeSprites[SingletonManager.Instance.Car02Power-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car02Fuel > 0) fuelUpgradeSprites[SingletonManager.Instance.Car02Fuel-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car02Control > 0) controlUpgradeSprites[SingletonManager.Instance.Car02Control-1].gameObject.SetActive(true);
			break;
			case 3:
				CheckIfCanPlay(SingletonManager.Instance.Car03Purchased);
				if(SingletonManager.Instance.Car03Life > 0) lifeUpgradeSprites[SingletonManager.Instance.Car03Life-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car03Power > 0) powerUpgradeSprites[SingletonManager.Instance.Car03Power-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car03Fuel > 0) fuelUpgradeSprites[SingletonManager.Instance.Car03Fuel-1].gameObject.SetActive(true);
				if(SingletonManager.Instance.Car03Control > 0) controlUpgradeSprites[SingletonManager.Instance.Car03Control-1].gameObject.SetActive(true);
			break;
		}
	}
	
	/**
	 * Verifica el estado de la compra actual, si no la han comprado, pone a (-1) porque es el valor por defecto dado por el 
	 * playerprefs si no existe la clave, y lo pone a canPlay, que especifica que si no lo han comprado (-1) entonces canPlay = false y activa
	 * el panel de blocked; si no tiene la clave se setea a 0 y entonces si lo tienen comprado(1) canPlay = true y desactiva el panel blocked
	 * @param isCarPurchased Índice pasado por el auto actual sobre el que está la cámara con respecto a la lista de autos
	*/
	private void CheckIfCanPlay(int isCarPurchased)
	{
		if(isCarPurchased == 0)
		{
			canPlay = false;
			playArrow.SetActive(false);
			carPrice.enabled = true;
			carPrice.text = cPurchases.GetPrice(indexSelectedCar).ToString();
			if(cPurchases.GetCoinType(indexSelectedCar) == PurchasesManager.CoinType.NORMAL)
			{
				coinIcon.SetActive(true);
				premiumCoinIcon.SetActive(false);
			}
			else
			{
				coinIcon.SetActive(false);
				premiumCoinIcon.SetActive(true);
			}
		}
		else //si ya ha sido comprado, muestra la flecha de jugar y oculta el precio
		{
			canPlay = true;
			playArrow.SetActive(true);
			coinIcon.SetActive(false);
			premiumCoinIcon.SetActive(false);
			carPrice.enabled = false;
		}
	}
	
	/**
	 * Siguiente auto de la lista, si se puede mover. Adicional el sonido de mover el cambio al velocímetro y altera la posición
	 * y efecto de sonido de la máquina
	*/
	public void NextCar()
	{
		if(indexSelectedCar < cameraPositions.Length - 1 && canMove)
		{
			mMSController.PlayYawSound();//Sound
			canMove = false;
			indexSelectedCar++;
			nextCamPosition = cameraPositions[indexSelectedCar];
			playButton.enabled = false;
			mMSController.ChangeCarEngineSound(indexSelectedCar);
		}
	}

	/**
	 * Auto anterior de la lista, si se puede mover. Adicional el sonido de mover el cambio al velocímetro y altera la posición
	 * y efecto de sonido de la máquina
	*/
	public void PreviusCar()
	{
		if(indexSelectedCar > 0 && canMove)
		{
			mMSController.PlayYawSound(); //Sound
			canMove = false;
			indexSelectedCar--;
			nextCamPosition = cameraPositions[indexSelectedCar];
			playButton.enabled = false;
			mMSController.ChangeCarEngineSound(indexSelectedCar);
		}
	}
	
	public void SwitchSound()
	{
		if(SingletonManager.Instance.audioManager.SwitchOnOffMusic(false, true))
		{
			SingletonManager.Instance.IsSoundEnabled = 1;
		}
		else //entra cuando desactiva el sonido
		{
			SingletonManager.Instance.IsSoundEnabled = 0;
		}
		SingletonManager.Instance.audioManager.SwitchSoundSprites(soundOn, soundOff);
	}
	
	public void ShowLeaderboards()
	{
		if(SingletonManager.Instance.GameCenterAuth)
		{
			AlleTro.Bridge.showLeaderboards();
		}
		else
		{
			Dialog dialog = AlleTro.Dialog.Create("Leaderboard","You are not logged in Google Play to see the leaderboards. Do you want to login now?", "Yes", "No");
			dialog.OnComplete += this.OnDialogComplete;
		}	
	}
	
	public bool CanMove
	{
		get{return canMove;}
		set{ canMove = value;}
	}
	
	public void RateUs()
	{
		UniRate.Instance.RateIfNetworkAvailable(); 
	}
	
	public void SendFeedback()
	{
		string email = "support@studio.example";
		string subject = "Stunt Monster Truck Racing feedback! v1.2.1";
		subject += " (Android)";
		AlleTro.Bridge.sendMail(subject, email);
			
	}
	
	public void Restore()
	{
		AlleTro.Bridge.restorePurchases();
	}
	
	private void OnDialogComplete(bool result) {
		if (result) {
			SingletonManager.Instance.PlayerConnectionAttemps = 0;
		
			SingletonManager.Instance.ShouldShowLeaderboard = true;
			AlleTro.Bridge.initGameCenterManager();
		}
	}
	
	public void ShowMoreGames()
	{
		if(AppEventHandler.isiOSorAndroid)
		{
			AlleTro.Bridge.sendContentRequestPlayhaven("more_games", false);	
			MoreGamesBadgeLabel.SetActive(false);
			MoreGamesBadgeSprite.SetActive(false);
			SingletonManager.Instance.ShowingMoreGames = true;
			SingletonManager.Instance.Badge = 0;
		}
	}
	
	private void CheckInitAudio()
	{
		if(SingletonManager.Instance.IsSoundEnabled == 0) //muestra el sprite de sound off
		{
			SingletonManager.Instance.audioManager.SwitchOnOffMusic(true, true);
			SingletonManager.Instance.audioManager.SwitchSoundSprites(soundOn, soundOff);
		}
		else
		{
			//si la cancion no ha empezado entonces la inicia
			if(SingletonManager.Instance.audioManager.SourceMusicBegan == false)
			{
				SingletonManager.Instance.audioManager.SourceMusicBegan = true;
				SingletonManager.Instance.audioManager.PlayMusic(true);
			}
			
			SingletonManager.Instance.audioManager.SwitchSoundSprites(soundOn, soundOff);
		}
	}
}
