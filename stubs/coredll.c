/*
 * Stand-in for Windows CE's coredll.dll, for the two functions that PocketFrogNet's WinAPI calls:
 * SetCapture and GetCapture. Here Mono's Windows Forms is the window system, so they ask it which
 * window has the mouse capture, through Mono's embedding API (the running mono program exports
 * it). Mono loads this for "coredll.dll" from beside PocketFrogNet.dll.
 */
#include <stdint.h>
#include <mono/metadata/class.h>
#include <mono/metadata/image.h>
#include <mono/metadata/object.h>

/* Calls the static method name of System.Windows.Forms.XplatUI. */
static void xplatui(const char *name, int count, void **args)
{
	MonoImage *image = mono_image_loaded("System.Windows.Forms");
	MonoClass *class = mono_class_from_name(image, "System.Windows.Forms", "XplatUI");
	mono_runtime_invoke(mono_class_get_method_from_name(class, name, count), NULL, args, NULL);
}

/* The window that has the capture, 0 when none has. */
intptr_t GetCapture(void)
{
	intptr_t handle = 0;
	mono_bool confined;
	struct { int32_t x, y, width, height; } area;
	void *args[] = { &handle, &confined, &area };
	xplatui("GrabInfo", 3, args);
	return handle;
}

/* Gives hWnd the capture, or for 0 releases the present one; returns the window that had it. */
intptr_t SetCapture(intptr_t hWnd)
{
	intptr_t previous = GetCapture(), confine = 0;
	void *grab[] = { &hWnd, &confine }, *ungrab[] = { &previous };
	if (hWnd)
		xplatui("GrabWindow", 2, grab);
	else if (previous)
		xplatui("UngrabWindow", 1, ungrab);
	return previous;
}
