using UnityEngine;

public class ep3VisitedScene : sceneControl
{
    // Start is called before the first frame update
    void Start()
    {
         
    }

    // Update is called once per frame
    void Update()
    {
         
    }


   /// <summary>
   /// Each call counts one more book, updates the inventory counter, and on the sixth or later call
   /// fires the completion replica once.
   /// </summary>
   public void getListOfBook()
	{
		int count = MYGameManager.instance.intStateForKey("e3invBook_cnt");
		count++;
		MYGameManager.instance.setIntStateForKey("e3invBook_cnt", count);

		MYGameManager.instance.inventory.updateInventarCountForName("e3invBook");

		// From six books on, the completion branch is entered on every call, so the stored flag
		// below is what keeps the replica from repeating.
		if (count >= 6)
		{
		    if (!MYGameManager.instance.chekStateForKey("e3invBook_completed"))
		    {
		        //Создает реплику

			    MYGameManager.instance.setStateForKey("e3invBook_completed", true);

		        // Which replica plays depends on whether "vamp_wax" was already set: 3 if not, 2
		        // if it was.
		        if (!MYGameManager.instance.chekStateForKey("vamp_wax"))
		        {
					// все получены. Вампир еще не трогал лук
		            MYGameManager.instance.replicas.activateReplicaNumber(3);
		        } 
		        else
		        {
					// все получены. Вампир уже раскрыл тайну!
		            MYGameManager.instance.replicas.activateReplicaNumber(2);
		        }
		    }
		}
	}


	/// <summary>
	/// Counts each distinct scene once under the "visit" total, keyed "v_" plus the loaded scene
	/// name, and stops counting after "find_0" is set.
	/// </summary>
	public void chekVisit()
	{
		if (!MYGameManager.instance.chekStateForKey("find_0"))
		{
			string name = "v_" + MYGameManager.instance.loadedSceneName();
			// The per-scene flag makes revisits a no-op, so "visit" equals the number of distinct
			// scenes seen.
			if (!MYGameManager.instance.chekStateForKey(name))
			{
				MYGameManager.instance.setStateForKey(name, true);

				int vis = MYGameManager.instance.intStateForKey("visit");
				vis++;

				MYGameManager.instance.setIntStateForKey("visit", vis);
			}
		}
	}
}
