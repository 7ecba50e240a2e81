// The files name the display orientation type differently; all names are the one enum in GUI.
global using DisplayOrientation = GUI.GUI.enDisplayOrientationEnum;
global using ORIENTATION = GUI.GUI.enDisplayOrientationEnum;
global using enDisplayOrientationRef = GUI.GUI.enDisplayOrientationEnum;
