using UnityEngine;
using UnityEngine.UI;

public class PlayPanel : MonoBehaviour {

    public Sprite[] dollImages;
    public GameObject Object;
    public GameObject doll;
   

	// Use this for initialization
	void OnEnable () {
      
        // The doll shows only after a character is picked. Character must be a valid index into
        // dollImages.
        if(GameplayManager.Instance.isGameStarted)
        {
            Object.SetActive(true);
            doll.GetComponent<SpriteRenderer>().sprite = dollImages[GameManager.Instance.Character];
          
        }
	}

    void OnDisable()
    {
        
    }


    void Update()
    {
		
	}

 
}
