/*
 * The screen shown while a level loads: the loader's progress in percent and one localized loading
 * tip (R.loading_tip_0 to 11). It goes away when the loader reports the level loaded.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public tk2dTextMesh textProgress;
    public tk2dTextMesh textTip;

    protected LevelLoader loader;

    public void setLoader(LevelLoader loader)
    {
        this.loader = loader;
        loader.OnLoadingProgessAssets += showProgress;
        loader.OnLoadingDone += loadingDone;
        int[] tips = { R.loading_tip_0, R.loading_tip_1, R.loading_tip_2, R.loading_tip_3, R.loading_tip_4,
            R.loading_tip_5, R.loading_tip_6, R.loading_tip_7, R.loading_tip_8, R.loading_tip_9,
            R.loading_tip_10, R.loading_tip_11 };
        textTip.text = LocalizationManager.Get(tips[Random.Range(0, tips.Length)]);
        textTip.Commit();
        showProgress(0, 1);
    }

    private void showProgress(int done, int count)
    {
        textProgress.text = (count == 0 ? 100 : done * 100 / count) + "%";
        textProgress.Commit();
    }

    private void loadingDone(LevelLoader loader, Level level)
    {
        Destroy(gameObject);
    }

    public void OnDestroy()
    {
        if (loader != null)
        {
            loader.OnLoadingProgessAssets -= showProgress;
            loader.OnLoadingDone -= loadingDone;
        }
    }
}
