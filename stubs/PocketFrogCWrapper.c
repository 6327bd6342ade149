/*
 * Stand-in for PocketFrogCWrapper.dll, the native C layer over the Pocket PC graphics library
 * that PocketFrogNet calls through P/Invoke; neither can be had here. It does the work of the
 * functions that PocketFrogNet's classes call: points, rects, 16-bit (5-6-5) surfaces, a
 * rasterizer, images through stb_image, and a display whose back buffer is shown in an X window
 * through Xlib. Mono loads it for "PocketFrogCWrapper.dll" from beside PocketFrogNet.dll.
 */
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <stb/stb_image.h>
#include <stb/stb_image_write.h>

typedef intptr_t handle;

typedef struct { int x, y; } point_t;
typedef struct { int l, t, r, b; } rect_t;
typedef struct { int w, h, mask; uint16_t *pixels; } surface_t;
typedef struct { handle target, clip; int alpha; } rasterizer_t;
typedef struct { rasterizer_t r; handle backbuffer; Display *x; Window window; XImage *image; } display_t;
typedef struct { uint32_t width, height; int32_t orientation, swapEffect; } displayparameters_t;

/* Every object handed out is a small positive number, its index in this table; 0 is failure. */
static void **objects;
static handle count, capacity;

static handle add(void *o)
{
	if (count + 1 >= capacity) {
		capacity = capacity ? capacity * 2 : 256;
		objects = realloc(objects, capacity * sizeof *objects);
	}
	objects[++count] = o;
	return count;
}

static void *get(handle h)
{
	return h > 0 && h <= count ? objects[h] : NULL;
}

static void drop(handle h)
{
	if (get(h)) {
		free(objects[h]);
		objects[h] = NULL;
	}
}

static int min(int a, int b) { return a < b ? a : b; }
static int max(int a, int b) { return a > b ? a : b; }

static uint16_t pack(int r, int g, int b)
{
	return (r << 8 & 0xF800) | (g << 3 & 0x07E0) | b >> 3;
}

static void unpack(uint16_t c, unsigned char *rgb)
{
	rgb[0] = (c >> 11 & 31) << 3 | (c >> 11 & 31) >> 2;
	rgb[1] = (c >> 5 & 63) << 2 | (c >> 5 & 63) >> 4;
	rgb[2] = (c & 31) << 3 | (c & 31) >> 2;
}

/* Points */

static handle new_point(int x, int y)
{
	point_t *p = malloc(sizeof *p);
	p->x = x;
	p->y = y;
	return add(p);
}

handle point_create(void) { return new_point(0, 0); }
handle point_createfromcoords(int32_t x, int32_t y) { return new_point(x, y); }

void point_set(handle h, int32_t x, int32_t y)
{
	point_t *p = get(h);
	p->x = x;
	p->y = y;
}

void point_translate(handle h, int32_t dx, int32_t dy)
{
	point_t *p = get(h);
	p->x += dx;
	p->y += dy;
}

handle point_opoverrideplus(handle a, handle b)
{
	point_t *p = get(a), *q = get(b);
	return new_point(p->x + q->x, p->y + q->y);
}

/* Rects: left, top, right, bottom; they hold the pixels left <= x < right, top <= y < bottom. */

static handle new_rect(int l, int t, int r, int b)
{
	rect_t *p = malloc(sizeof *p);
	*p = (rect_t){ l, t, r, b };
	return add(p);
}

static int empty(const rect_t *r) { return r->r < r->l || r->b < r->t; }
static int inside(const rect_t *r, int x, int y) { return x >= r->l && x < r->r && y >= r->t && y < r->b; }

static void intersect(rect_t *r, const rect_t *o)
{
	*r = (rect_t){ max(r->l, o->l), max(r->t, o->t), min(r->r, o->r), min(r->b, o->b) };
}

static void moveto(rect_t *r, int x, int y)
{
	*r = (rect_t){ x, y, r->r + x - r->l, r->b + y - r->t };
}

static void extend(rect_t *r, const rect_t *o)
{
	if (empty(r))
		moveto(r, o->l, o->t);
	else
		*r = (rect_t){ min(r->l, o->l), min(r->t, o->t), max(r->r, o->r), max(r->b, o->b) };
}

handle rect_create(void) { return new_rect(0, 0, 0, 0); }
handle rect_createfromcoords(int32_t l, int32_t t, int32_t r, int32_t b) { return new_rect(l, t, r, b); }

handle rect_createfrompointwidthheight(handle p, int32_t w, int32_t h)
{
	point_t *q = get(p);
	return new_rect(q->x, q->y, q->x + w, q->y + h);
}

handle rect_createfrompoints(handle p1, handle p2)
{
	point_t *a = get(p1), *b = get(p2);
	return new_rect(a->x, a->y, b->x, b->y);
}

int32_t rect_getwidth(handle h) { rect_t *r = get(h); return r->r - r->l; }
int32_t rect_getheight(handle h) { rect_t *r = get(h); return r->b - r->t; }
int rect_isempty(handle h) { return empty(get(h)); }

int rect_contains(handle h, handle p)
{
	point_t *q = get(p);
	return inside(get(h), q->x, q->y);
}

void rect_extendusingpoint(handle h, handle p)
{
	point_t *q = get(p);
	extend(get(h), &(rect_t){ q->x, q->y, q->x + 1, q->y + 1 });
}

void rect_extendusingrect(handle h, handle o) { extend(get(h), get(o)); }
void rect_intersect(handle h, handle o) { intersect(get(h), get(o)); }
void rect_movetocoords(handle h, int32_t x, int32_t y) { moveto(get(h), x, y); }

void rect_movetopoint(handle h, handle p)
{
	point_t *q = get(p);
	moveto(get(h), q->x, q->y);
}

void rect_set(handle h, int32_t l, int32_t t, int32_t r, int32_t b)
{
	if (l < r && t < b)
		*(rect_t *)get(h) = (rect_t){ l, t, r, b };
}

void rect_translateusingdeltas(handle h, int32_t dx, int32_t dy)
{
	rect_t *r = get(h);
	moveto(r, r->l + dx, r->t + dy);
}

void rect_translateusingpoint(handle h, handle p)
{
	point_t *q = get(p);
	rect_translateusingdeltas(h, q->x, q->y);
}

/* Surfaces: width by height 5-6-5 pixels; mask is the colour key, -1 for none. */

static surface_t *new_surface(int w, int h)
{
	surface_t *s = malloc(sizeof *s);
	*s = (surface_t){ w, h, -1, calloc((size_t)w * h + 1, sizeof *s->pixels) };
	return s;
}

handle surface_create(uint32_t w, uint32_t h) { return add(new_surface(w, h)); }

void surface_destroy(handle h)
{
	surface_t *s = get(h);
	if (s)
		free(s->pixels);
	drop(h);
}

handle surface_clone(handle h)
{
	surface_t *s = get(h), *c;
	if (!s)
		return 0;
	c = new_surface(s->w, s->h);
	c->mask = s->mask;
	memcpy(c->pixels, s->pixels, (size_t)s->w * s->h * sizeof *s->pixels);
	return add(c);
}

uint32_t surface_getwidth(handle h) { return ((surface_t *)get(h))->w; }
uint32_t surface_getheight(handle h) { return ((surface_t *)get(h))->h; }
void surface_setcolormask(handle h, int32_t mask) { ((surface_t *)get(h))->mask = mask; }
int32_t surface_getcolormask(handle h) { return ((surface_t *)get(h))->mask; }

/* No called function locks a surface, so none is ever locked. */
int surface_unlock(handle h, int discard) { return 0; }

/* Rasterizer: draws into its target, within its clipping rect, at its blending alpha. */

static void reset_clipping(rasterizer_t *r)
{
	surface_t *s = get(r->target);
	*(rect_t *)get(r->clip) = (rect_t){ 0, 0, s->w, s->h };
}

static void init_rasterizer(rasterizer_t *r, handle target)
{
	*r = (rasterizer_t){ target, new_rect(0, 0, 0, 0), 255 };
	reset_clipping(r);
}

static uint16_t mix(uint16_t c, uint16_t d, int a)
{
	unsigned char s[3], t[3];
	int i;
	unpack(c, s);
	unpack(d, t);
	for (i = 0; i < 3; i++)
		s[i] = (s[i] * a + t[i] * (255 - a) + 127) / 255;
	return pack(s[0], s[1], s[2]);
}

static void plot(rasterizer_t *r, int x, int y, uint16_t c)
{
	surface_t *s = get(r->target);
	uint16_t *d;
	if (!inside(get(r->clip), x, y))
		return;
	d = &s->pixels[y * s->w + x];
	*d = r->alpha == 255 ? c : mix(c, *d, r->alpha);
}

static void box(rasterizer_t *r, int l, int t, int rr, int b, uint16_t c, int outline)
{
	int x, y;
	for (y = t; y < b; y++)
		for (x = l; x < rr; x++)
			if (!outline || y == t || y == b - 1 || x == l || x == rr - 1)
				plot(r, x, y, c);
}

/* The part of the source that srcRect (0: the whole source) names, within the source. */
static rect_t part(surface_t *s, handle srcRect)
{
	rect_t all = { 0, 0, s->w, s->h }, a = srcRect ? *(rect_t *)get(srcRect) : all;
	intersect(&a, &all);
	return a;
}

static void blit(rasterizer_t *r, int dx, int dy, surface_t *s, handle srcRect)
{
	rect_t a = part(s, srcRect), o = srcRect ? *(rect_t *)get(srcRect) : a;
	int x, y;
	for (y = a.t; y < a.b; y++)
		for (x = a.l; x < a.r; x++)
			if (s->pixels[y * s->w + x] != s->mask)
				plot(r, dx + x - o.l, dy + y - o.t, s->pixels[y * s->w + x]);
}

/* The source pixel that (x, y) of a w by h area shows when part a of s is scaled onto it. */
static uint16_t sample(surface_t *s, rect_t a, int x, int y, int w, int h)
{
	return s->pixels[(a.t + y * (a.b - a.t) / h) * s->w + a.l + x * (a.r - a.l) / w];
}

/* Draws s centred on (cx, cy), turned by angle radians counter-clockwise on screen. */
static void rotated(rasterizer_t *r, int cx, int cy, double angle, surface_t *s, int mask)
{
	double co = cos(angle), si = sin(angle);
	int reach = (int)ceil(sqrt((double)s->w * s->w + (double)s->h * s->h) / 2) + 1, x, y, u, v;
	for (y = -reach; y <= reach; y++)
		for (x = -reach; x <= reach; x++) {
			u = (int)floor(co * (x + 0.5) - si * (y + 0.5) + s->w / 2.0);
			v = (int)floor(si * (x + 0.5) + co * (y + 0.5) + s->h / 2.0);
			if (u >= 0 && v >= 0 && u < s->w && v < s->h && s->pixels[v * s->w + u] != mask)
				plot(r, cx + x, cy + y, s->pixels[v * s->w + u]);
		}
}

static void line(rasterizer_t *r, int x1, int y1, int x2, int y2, uint16_t c)
{
	int dx = abs(x2 - x1), dy = -abs(y2 - y1), sx = x1 < x2 ? 1 : -1, sy = y1 < y2 ? 1 : -1;
	int e = dx + dy, e2;
	for (;;) {
		plot(r, x1, y1, c);
		if (x1 == x2 && y1 == y2)
			break;
		e2 = 2 * e;
		if (e2 >= dy) {
			e += dy;
			x1 += sx;
		}
		if (e2 <= dx) {
			e += dx;
			y1 += sy;
		}
	}
}

/* The pixels whose distance from the centre rounds to the radius. */
static void circle(rasterizer_t *r, int cx, int cy, int radius, uint16_t c)
{
	int x, y;
	for (y = -radius; y <= radius; y++)
		for (x = -radius; x <= radius; x++)
			if (x * x + y * y > radius * radius - radius && x * x + y * y <= radius * radius + radius)
				plot(r, cx + x, cy + y, c);
}

handle rasterizer_create(handle target)
{
	rasterizer_t *r;
	if (!get(target))
		return 0;
	r = malloc(sizeof *r);
	init_rasterizer(r, target);
	return add(r);
}

void rasterizer_blitusingcoords(handle h, int32_t x, int32_t y, handle source, handle srcRect)
{
	blit(get(h), x, y, get(source), srcRect);
}

void rasterizer_blitusingpoint(handle h, handle dest, handle source, handle srcRect)
{
	point_t *p = get(dest);
	blit(get(h), p->x, p->y, get(source), srcRect);
}

void rasterizer_blitrotated(handle h, int32_t x, int32_t y, float *angle, handle source)
{
	surface_t *s = get(source);
	rotated(get(h), x, y, *angle, s, s->mask);
}

void rasterizer_blitstretch(handle h, handle dest, handle source, handle srcRect)
{
	rect_t *d = get(dest), a = part(get(source), srcRect);
	surface_t *s = get(source);
	int x, y, w = d->r - d->l, ht = d->b - d->t;
	uint16_t c;
	if (a.r <= a.l || a.b <= a.t)
		return;
	for (y = 0; y < ht; y++)
		for (x = 0; x < w; x++)
			if ((c = sample(s, a, x, y, w, ht)) != s->mask)
				plot(get(h), d->l + x, d->t + y, c);
}

void rasterizer_blitrotatedstretchusingcoords(handle h, int32_t x, int32_t y, float *angle,
	handle source, handle stretch_surface, handle src_rect)
{
	surface_t *s = get(source), *t = get(stretch_surface);
	rect_t a = part(s, src_rect);
	int u, v;
	if (a.r <= a.l || a.b <= a.t)
		return;
	for (v = 0; v < t->h; v++)
		for (u = 0; u < t->w; u++)
			t->pixels[v * t->w + u] = sample(s, a, u, v, t->w, t->h);
	rotated(get(h), x, y, *angle, t, s->mask);
}

void rasterizer_blitrotatedstretchusingpoint(handle h, handle point, float *angle, handle source,
	handle stretch_surface, handle src_rect)
{
	point_t *p = get(point);
	rasterizer_blitrotatedstretchusingcoords(h, p->x, p->y, angle, source, stretch_surface, src_rect);
}

void rasterizer_clear(handle h, uint16_t color)
{
	surface_t *s = get(((rasterizer_t *)get(h))->target);
	box(get(h), 0, 0, s->w, s->h, color, 0);
}

void rasterizer_setpixelusingcoords(handle h, int32_t x, int32_t y, uint16_t color) { plot(get(h), x, y, color); }

void rasterizer_setpixelusingpoint(handle h, handle point, uint16_t color)
{
	point_t *p = get(point);
	plot(get(h), p->x, p->y, color);
}

void rasterizer_drawcircleusingcoords(handle h, int32_t x, int32_t y, int32_t radius, uint16_t color)
{
	circle(get(h), x, y, radius, color);
}

void rasterizer_drawcircleusingpoints(handle h, handle point, int32_t radius, uint16_t color)
{
	point_t *p = get(point);
	circle(get(h), p->x, p->y, radius, color);
}

void rasterizer_drawlineusingcoords(handle h, int32_t x1, int32_t y1, int32_t x2, int32_t y2, uint16_t color)
{
	line(get(h), x1, y1, x2, y2, color);
}

void rasterizer_drawlineusingpoints(handle h, handle point1, handle point2, uint16_t color)
{
	point_t *p = get(point1), *q = get(point2);
	line(get(h), p->x, p->y, q->x, q->y, color);
}

void rasterizer_drawhlineusingcoords(handle h, int32_t x, int32_t y, int32_t length, uint16_t color)
{
	box(get(h), x, y, x + length, y + 1, color, 0);
}

void rasterizer_drawhlineusingpoint(handle h, handle point, int32_t length, uint16_t color)
{
	point_t *p = get(point);
	rasterizer_drawhlineusingcoords(h, p->x, p->y, length, color);
}

void rasterizer_drawvlineusingcoords(handle h, int32_t x, int32_t y, int32_t length, uint16_t color)
{
	box(get(h), x, y, x + 1, y + length, color, 0);
}

void rasterizer_drawvlineusingpoint(handle h, handle point, int32_t length, uint16_t color)
{
	point_t *p = get(point);
	rasterizer_drawvlineusingcoords(h, p->x, p->y, length, color);
}

void rasterizer_drawrectusingcoords(handle h, int32_t x1, int32_t y1, int32_t x2, int32_t y2, uint16_t color)
{
	box(get(h), x1, y1, x2, y2, color, 1);
}

void rasterizer_drawrectusingrect(handle h, handle rect, uint16_t color)
{
	rect_t *r = get(rect);
	box(get(h), r->l, r->t, r->r, r->b, color, 1);
}

void rasterizer_fillrectusingcoords(handle h, int32_t x1, int32_t y1, int32_t x2, int32_t y2, uint16_t color)
{
	box(get(h), x1, y1, x2, y2, color, 0);
}

void rasterizer_fillrectusingrect(handle h, handle rect, uint16_t color)
{
	rect_t *r = get(rect);
	box(get(h), r->l, r->t, r->r, r->b, color, 0);
}

uint16_t rasterizer_getpixel(handle h, int32_t x, int32_t y)
{
	surface_t *s = get(((rasterizer_t *)get(h))->target);
	return x >= 0 && y >= 0 && x < s->w && y < s->h ? s->pixels[y * s->w + x] : 0;
}

handle rasterizer_getclipping(handle h) { return ((rasterizer_t *)get(h))->clip; }
void rasterizer_setblending(handle h, uint8_t alpha) { ((rasterizer_t *)get(h))->alpha = alpha; }
void rasterizer_setdefaultshader(handle h) { ((rasterizer_t *)get(h))->alpha = 255; }

void rasterizer_setclipping(handle h, handle rect)
{
	rasterizer_t *r = get(h);
	rect_t c = *(rect_t *)get(rect);
	reset_clipping(r);
	intersect(&c, get(r->clip));
	*(rect_t *)get(r->clip) = c;
}

handle rasterizer_setrendertarget(handle h, handle target)
{
	rasterizer_t *r = get(h);
	handle previous = r->target;
	r->target = target;
	reset_clipping(r);
	return previous;
}

/* Display: a rasterizer over its back buffer, shown in the X window whose handle it was given. */

handle display_createwidthheight(handle hWnd, uint32_t width, uint32_t height)
{
	display_t *d;
	Display *x;
	if (!hWnd || !(x = XOpenDisplay(NULL)))
		return 0;
	d = malloc(sizeof *d);
	d->x = x;
	d->window = (Window)hWnd;
	d->backbuffer = add(new_surface(width, height));
	/* The 24-bit image that display_update copies the back buffer through, made once. */
	d->image = XCreateImage(x, DefaultVisual(x, DefaultScreen(x)), 24, ZPixmap, 0,
		malloc((size_t)width * height * 4 + 4), width, height, 32, 0);
	init_rasterizer(&d->r, d->backbuffer);
	return add(d);
}

handle display_createdefault(handle hWnd) { return display_createwidthheight(hWnd, 240, 320); }

/* The orientation and swap effect are the device's, and need nothing here. */
handle display_create(handle hWnd, displayparameters_t *dp)
{
	return display_createwidthheight(hWnd, dp->width, dp->height);
}

void display_destroy(handle h)
{
	display_t *d = get(h);
	if (!d)
		return;
	XDestroyImage(d->image);
	XCloseDisplay(d->x);
	surface_destroy(d->backbuffer);
	drop(d->r.clip);
	drop(h);
}

handle display_getbackbuffer(handle h) { return ((display_t *)get(h))->backbuffer; }
int32_t display_getwidth(handle h) { return ((surface_t *)get(((display_t *)get(h))->backbuffer))->w; }
int32_t display_getheight(handle h) { return ((surface_t *)get(((display_t *)get(h))->backbuffer))->h; }
handle display_setrendertarget(handle h, handle target) { return rasterizer_setrendertarget(h, target); }

static int ignore_error(Display *x, XErrorEvent *e) { return 0; }

void display_update(handle h, handle rect)
{
	display_t *d = get(h);
	surface_t *s = get(d->backbuffer);
	rect_t a = part(s, rect);
	int x, y;
	unsigned char rgb[3];
	int (*previous)(Display *, XErrorEvent *);
	if (a.r <= a.l || a.b <= a.t)
		return;
	for (y = a.t; y < a.b; y++)
		for (x = a.l; x < a.r; x++) {
			unpack(s->pixels[y * s->w + x], rgb);
			XPutPixel(d->image, x, y, (unsigned long)rgb[0] << 16 | rgb[1] << 8 | rgb[2]);
		}
	/* A window that has gone away gives an X error, which must not end the program. */
	previous = XSetErrorHandler(ignore_error);
	XPutImage(d->x, d->window, DefaultGC(d->x, DefaultScreen(d->x)), d->image, a.l, a.t, a.l, a.t,
		a.r - a.l, a.b - a.t);
	XSync(d->x, False);
	XSetErrorHandler(previous);
}

/* Images: paths come as Windows writes them, with "\" between the folders. */

static char *local_path(const char *name)
{
	char *path = strdup(name), *c;
	for (c = path; *c; c++)
		if (*c == '\\')
			*c = '/';
	return path;
}

handle image_loadimagefromfile(const char *filename)
{
	char *path = local_path(filename);
	int w, h, n, i;
	unsigned char *rgb = stbi_load(path, &w, &h, &n, 3);
	surface_t *s;
	free(path);
	if (!rgb)
		return 0;
	s = new_surface(w, h);
	for (i = 0; i < w * h; i++)
		s->pixels[i] = pack(rgb[3 * i], rgb[3 * i + 1], rgb[3 * i + 2]);
	stbi_image_free(rgb);
	return add(s);
}

/* No module has resources here: the image is the file named by the ID in the folder resclass. */
handle image_loadimagefromresource(uint32_t resourceID, const char *resclass, handle hModule)
{
	char name[4096];
	snprintf(name, sizeof name, "%s/%u", resclass, resourceID);
	return image_loadimagefromfile(name);
}

int image_saveimage(handle h, const char *filename)
{
	surface_t *s = get(h);
	char *path = local_path(filename);
	size_t n = strlen(path);
	unsigned char *rgb = malloc((size_t)s->w * s->h * 3 + 1);
	int i, done;
	for (i = 0; i < s->w * s->h; i++)
		unpack(s->pixels[i], rgb + 3 * i);
	if (n > 4 && !strcasecmp(path + n - 4, ".png"))
		done = stbi_write_png(path, s->w, s->h, 3, rgb, s->w * 3);
	else
		done = stbi_write_bmp(path, s->w, s->h, 3, rgb);
	free(rgb);
	free(path);
	return done != 0;
}
