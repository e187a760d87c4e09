/*
 * Manages one loading-overlay canvas. Initiate loads the "CanvasLoader" prefab from Resources,
 * creates it hidden and keeps it across scene loads. ShowLoader and HideLoader toggle it while
 * hiding or restoring the HUD buttons, and DestroyLoader removes it. Initiate must run before
 * LoaderSlider, ShowLoader or HideLoader, because they read the canvas without a null check.
 */
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.airong.dp;
using com.zalrotor.zenmeria.controllers;

namespace com.zalrotor.zenmeria.main
{
  public class LoaderView : ZalrotorSingleton<LoaderView> {
    Canvas canvasLoader; 
    
    public Slider LoaderSlider {
      get { return canvasLoader.GetComponentInChildren<Slider>(); }
    }

    public void Initiate() {
      GameObject loaderCanvas = Resources.Load<GameObject>("CanvasLoader");
      GameObject canvas = Object.Instantiate(loaderCanvas);
      canvasLoader = canvas.GetComponent<Canvas>();
      canvasLoader.enabled = false;
      Object.DontDestroyOnLoad(canvas);

    }

    public void ShowLoader() {
      HudController.ME.SetHudButtonsVisibility(false);
      canvasLoader.enabled = true;
    }

    public void HideLoader() {
      canvasLoader.enabled = false;
      HudController.ME.SetHudButtonsVisibility(true);
    }

    public void DestroyLoader() {
      if (canvasLoader != null) Object.Destroy(canvasLoader.gameObject);
      canvasLoader = null;
    }
  }
}
