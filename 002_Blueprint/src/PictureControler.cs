/*
 * Draws the shared picture store each GUI pass and drags pictures each frame.
 */
using UnityEngine;

public class PictureControler : MonoBehaviour {

    public static PictureStore Picture = new PictureStore();

    void OnGUI()
    {
        Picture.Show();
    }

    void Update()
    {
        Picture.Move();
    }
}
