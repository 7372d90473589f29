/*
 * A color splash visual that spawns opaque white, and Hide makes its sprite fully transparent
 * instead of deactivating it.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
  public class ColorSplashBehaviour : PowerUpBehaviour
  {
    public SpriteRenderer spriteRenderer;

    protected override void OnSpawnedFromPool()
    {
      spriteRenderer.color = Color.white;
    }

    public void Hide()
    {
      spriteRenderer.color = Color.clear;
    }
  }
}
