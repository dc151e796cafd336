/*
 * Capture size choices: a thumbnail, or the full-size photo.
 */
using UnityEngine;


public enum AN_CameraCaptureType : int  {
	Thumbnail       = 0,
	FullSizePhoto   = 1
};
