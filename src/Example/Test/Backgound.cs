/*
 * On start, checks the local database and shows the player screen and menu when Instanced returns
 * true, otherwise only the factory settings. A false result runs TableInstance, but the state is
 * not read again, so that start still shows the factory settings.
 */
using UnityEngine;
using VrPlayer.DatabaseHelper;

namespace  Example.Test {
   
   public class Backgound: MonoBehaviour
   {
    public GameObject screenObject;
    public GameObject playController;
    public GameObject playMenu;
    public GameObject factorySetting;
  
    private void Start()
    {
     DBTableCreate user = new DBTableCreate();
     bool state = user.Instanced();

     if (state == false)
     {
      user.TableInstance();
     }

     if (state == true)
     {
      screenObject.SetActive(true);
      playController.SetActive(false);
      playMenu.SetActive(true);
      factorySetting.SetActive(false);
     }
     else
     {
      factorySetting.SetActive(true);
      screenObject.SetActive(false);
      playController.SetActive(false);
      playMenu.SetActive(false);
     }
    }
   }
}
