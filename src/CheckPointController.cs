/*
 * Keeps a checkpoint snapshot across scene loads. CheckPointReached copies the level's coins,
 * premium coins and gold stars, plus the trigger's restart position, and StartFromCheckPoint
 * writes those counts back into the level controller. DontDestroyOnLoad keeps the object alive
 * through reloads until DestroyController is called.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour 
{
	#region Private variables

	int currentCoins;
	int currentPremiumCoins;
	float currentTime;
	int currentStars;
    public Vector3 reStartPosition;
	public CheckPointTrigger cPTrigger;
	/// <summary>
	/// Set when a checkpoint is reached; no code in this class clears it.
	/// </summary>
	public bool isCPReached;

    UILabel checkPointLabel;
    public AudioClip checkPointSound;

    /// <summary>
    /// Reset to false each time Start runs; after that it changes only through IsADSeen.
    /// </summary>
    bool isADSeen;
    #endregion
    #region Public functions

    // Use this for initialization
    void Start () 
	{
        SingletonManager.Instance.checkPointController = this;
        DontDestroyOnLoad(gameObject);
		GetAllCheckPoints();
        isADSeen = false;
	}

	void GetAllCheckPoints()
    {
        // Takes the first CheckPointTrigger found, so only one trigger per scene is used.
        cPTrigger = FindObjectOfType(typeof(CheckPointTrigger)) as CheckPointTrigger;
    }

    public void StartFromCheckPoint()
	{
		// The trigger is looked up again because the one found in Start belongs to the scene that
		// was loaded at that time.
		GetAllCheckPoints();
		cPTrigger.ChangeVisibility();
		SingletonManager.Instance.levelController.Coins = currentCoins;
		SingletonManager.Instance.levelController.PremiumCoins = currentPremiumCoins;
		SingletonManager.Instance.levelController.GoldStars = currentStars;
    }

	public void DestroyController(){
		Destroy(gameObject);
	}

    public void CheckPointReached(){
		
		checkPointLabel = SingletonManager.Instance.guiController.checkPointLabel;
		SingletonManager.Instance.audioManager.Play(checkPointSound, Vector3.zero, false);

		isCPReached = true;
		
		CurrentCoins = SingletonManager.Instance.levelController.Coins;
		CurrentPremiumCoins = SingletonManager.Instance.levelController.PremiumCoins;
		CurrentStars = SingletonManager.Instance.levelController.GoldStars;
        // The restart position is read from the trigger's restart transform; StartFromCheckPoint
        // does not apply it, and it is only exposed through ReStartPosition.
        ReStartPosition = cPTrigger.reStartTransform.position;
		
		checkPointLabel.gameObject.SetActive(true);
		checkPointLabel.MakePixelPerfect();
    }
  #endregion
	#region Private functions
	#endregion

	#region Properties
	public int CurrentCoins{
		get{
			return currentCoins;
		}
		set{
			currentCoins = value;
		}
	}
	public int CurrentPremiumCoins{
		get{
			return currentPremiumCoins;
		}
		set{
			currentPremiumCoins = value;
		}
	}
	public float CurrentTime{
		get{
			return currentTime;
		}
		set{
			currentTime = value;
		}
    }
    public int CurrentStars{
        get
        {
            return currentStars;
        }
        set
        {
            currentStars = value;
        }
    }

    public Vector3 ReStartPosition{
		get{
            return reStartPosition;
		}
		set{
            reStartPosition = value;
		}
    }

    public bool IsADSeen{
        get
        {
            return isADSeen;
        }
        set
        {
            isADSeen = value;
        }
    }
#endregion
}
