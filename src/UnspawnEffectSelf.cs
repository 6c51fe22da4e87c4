/*
 * Each time the object is enabled, it returns itself to the pool after time seconds.
 */
using UnityEngine;

public class UnspawnEffectSelf : MonoBehaviour
{
	public float time=1.2f;

	
	void OnEnable () {
		Transform tran=this.transform;
		ScheduledTaskManager.main.WaitFor(time).Then(()=>{
			if(tran!=null)
				ObjectPoolManager.Unspawn(this.transform);
		});
	}
}
