/*
 * Gives the game one shared asset controller. ME returns the cached instance, otherwise one found
 * in the scene, otherwise a new one on a hidden, unsaved GameObject. Awake keeps the first
 * instance and destroys the GameObject of any later duplicate.
 */
using com.zalrotor.domain.units.number;
using com.zalrotor.domain.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.monkey.controllers
{

  public class MonkeyAssetController : AssetController
  {

    private static MonkeyAssetController me;
    public static MonkeyAssetController ME
    {
      get
      {
        if (me != null)
          return me;

        me = FindObjectOfType<MonkeyAssetController>();

        if (me != null)
          return me;

        GameObject gm = new GameObject
        {
          hideFlags = HideFlags.HideAndDontSave
        };
        me = gm.AddComponent<MonkeyAssetController>();
        return me;
      }
    }

    public virtual void Awake()
    {
      if (me == null)
        me = this;
      else if (me != this)
        Destroy(gameObject);
    }
  }
}
