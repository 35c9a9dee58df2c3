/*
 * Shows its image and video objects only while Ring.Input_count equals Image_number, rechecking
 * every frame, and moves both to fixed world positions at start.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class UI_Active : MonoBehaviour {
    public int Image_number;
    public Vector3 target;
    public Vector3 image_pos;
    public Vector3 video_pos;
    public Image imageObject;
    public VideoPlayer videoObject;
    void Start() {
        // Both start hidden until the first matching frame.
        imageObject.gameObject.SetActive( false );
        videoObject.gameObject.SetActive(false);
        imageObject.transform.position = image_pos;
        videoObject.transform.position = video_pos;
    }

    void Update() {
        // Ring keeps Input_count in 0..count-1, so an Image_number outside that range never shows.
        if (Image_number == Ring.Input_count) {
            Show_up();
        }
        else {
            imageObject.gameObject.SetActive(false);
            videoObject.gameObject.SetActive(false);
        }
    }

    void Show_up() {
        if (imageObject != null) {
            imageObject.gameObject.SetActive(true);
        }
        else {
            imageObject.gameObject.SetActive(false);
        }
        if (videoObject != null) {
            videoObject.gameObject.SetActive(true);
        }
        else {
            videoObject.gameObject.SetActive(false);
        }
    }
}
