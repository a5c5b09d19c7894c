/*
 * Shows either the Male or the Female child model and exposes the active model's Animator.
 * MaleToggle is the writable input. Update copies it into IsMale, which saves the choice to
 * PlayerPrefs and swaps models only when the value changes.
 */
using UnityEngine;

public class PlayerModel : MonoBehaviour
{
    public bool MaleToggle;
    bool isMale;
    public bool IsMale
    {
        get => isMale;
        private set
        {
            if (isMale == value)
                return;

            isMale = value;
            PlayerPrefs.SetInt("IsMale", value ? 1 : 0);
            ChangeModel();
        }
    }

    public GameObject Male, Female;

    public GameObject CurrentModel => IsMale ? Male : Female;
    public GameObject OtherModel => !IsMale ? Male : Female;
    public Animator animationController { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0, so the female model is the default.
        MaleToggle = PlayerPrefs.GetInt("IsMale") == 0 ? false : true;
        ChangeModel();
    }

    // Update is called once per frame
    void Update()
    {
        IsMale = MaleToggle;
    }

    void ChangeModel()
    {
        CurrentModel.SetActive(true);
        OtherModel.SetActive(false);
        animationController = CurrentModel.GetComponent<Animator>();
    }
}
