/*
 * Stand-in for Windows' ole32.dll and its Core Audio classes (libole32.so): CoInitialize,
 * CoUninitialize and CoCreateInstance, which make the MMDeviceEnumerator and the PolicyConfig over
 * the endpoints file of STUBS_STATE (id | flow: 0 render, 1 capture | device friendly name | state:
 * 1 active, 2 disabled, 4 not present, 8 unplugged | peak value while sound plays). The objects are
 * C structs whose vtables follow the interfaces in the order NAudio.Wasapi and IPolicyConfig declare
 * them; slots that nothing calls answer E_NOTIMPL. Every call reads the file afresh, and
 * SetEndpointVisibility writes the new state back.
 */
#include "state.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;
typedef struct { GUID fmtid; uint32_t pid; } PROPERTYKEY;
typedef struct { uint16_t vt, reserved1, reserved2, reserved3; void *pointer; void *extra; } PROPVARIANT;

#define S_OK 0
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_POINTER ((HRESULT)0x80004003)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define E_NOTFOUND ((HRESULT)0x80070490)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define VT_EMPTY 0
#define VT_LPWSTR 31
#define DEVICE_STATE_ACTIVE 1
#define DEVICE_STATE_DISABLED 2

static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID CLSID_MMDeviceEnumerator = { 0xBCDE0395, 0xE52F, 0x467C, { 0x8E, 0x3D, 0xC4, 0x57, 0x92, 0x91, 0x69, 0x2E } };
static const GUID IID_IMMDeviceEnumerator = { 0xA95664D2, 0x9614, 0x4F35, { 0xA7, 0x46, 0xDE, 0x8D, 0xB6, 0x36, 0x17, 0xE6 } };
static const GUID IID_IMMDeviceCollection = { 0x0BD7A1BE, 0x7A1A, 0x44DB, { 0x83, 0x97, 0xCC, 0x53, 0x92, 0x38, 0x7B, 0x5E } };
static const GUID IID_IMMDevice = { 0xD666063F, 0x1587, 0x4E43, { 0x81, 0xF1, 0xB9, 0x48, 0xE8, 0x07, 0x36, 0x3F } };
static const GUID IID_IPropertyStore = { 0x886D8EEB, 0x8CF2, 0x4446, { 0x8D, 0x02, 0xCD, 0xBA, 0x1D, 0xBD, 0xCF, 0x99 } };
static const GUID IID_IAudioMeterInformation = { 0xC02216F6, 0x8C67, 0x4B5B, { 0x9D, 0x00, 0xD0, 0x08, 0xE7, 0x3E, 0x00, 0x64 } };
static const GUID CLSID_PolicyConfig = { 0x870AF99C, 0x171D, 0x4F9E, { 0xAF, 0x0D, 0xE6, 0x3D, 0xF4, 0x0C, 0x2B, 0xC9 } };
static const GUID IID_IPolicyConfig = { 0xF8679F50, 0x850A, 0x41CF, { 0x9C, 0x72, 0x43, 0x0F, 0x29, 0x02, 0x90, 0xC8 } };
/* PKEY_DeviceInterface_FriendlyName, then PKEY_Device_FriendlyName. */
static const PROPERTYKEY keys[] = {
    { { 0x026E516E, 0xB814, 0x414B, { 0x83, 0xCD, 0x85, 0x6D, 0x6F, 0xEF, 0x48, 0x22 } }, 2 },
    { { 0xA45C254E, 0xDF1C, 0x4EFD, { 0x80, 0x20, 0x67, 0xD1, 0x46, 0xA8, 0x50, 0xE0 } }, 14 },
};

/* One struct for every object: its vtable, its interface, and the endpoints it stands for. */
typedef struct
{
    void **vtbl;
    int refs;
    const GUID *iid;
    int count;
    char **ids;
} object;

static object *create(void **vtbl, const GUID *iid, int count)
{
    object *self = calloc(1, sizeof(object));
    self->vtbl = vtbl;
    self->refs = 1;
    self->iid = iid;
    self->count = count;
    self->ids = calloc(count ? count : 1, sizeof(char *));
    return self;
}

static HRESULT QueryInterface(object *self, const GUID *iid, void **out)
{
    if (!out)
        return E_POINTER;
    *out = NULL;
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) != 0 && memcmp(iid, self->iid, sizeof(GUID)) != 0)
        return E_NOINTERFACE;
    self->refs++;
    *out = self;
    return S_OK;
}

static uint32_t AddRef(object *self)
{
    return ++self->refs;
}

static uint32_t Release(object *self)
{
    int refs = --self->refs;
    if (refs == 0)
    {
        for (int i = 0; i < self->count; i++)
            free(self->ids[i]);
        free(self->ids);
        free(self);
    }
    return refs;
}

static HRESULT NotImplemented(void)
{
    return E_NOTIMPL;
}

/* The endpoint's record in a fresh read of the endpoints file, or NULL; state_free the records. */
static record *endpoint(const char *id, record **endpoints, int *count)
{
    *count = state_read("endpoints", endpoints);
    for (int i = 0; i < *count; i++)
        if (strcmp((*endpoints)[i].field[0], id) == 0)
            return &(*endpoints)[i];
    return NULL;
}

/* IAudioMeterInformation: GetPeakValue, GetMeteringChannelCount, GetChannelsPeakValues, QueryHardwareSupport. */
static HRESULT GetPeakValue(object *self, float *peak)
{
    record *endpoints;
    int count;
    record *found = endpoint(self->ids[0], &endpoints, &count);
    *peak = found && strtoul(found->field[3], NULL, 10) == DEVICE_STATE_ACTIVE ? strtof(found->field[4], NULL) : 0;
    state_free(endpoints, count);
    return found ? S_OK : E_NOTFOUND;
}

/* NAudio asks it when it wraps the meter: the meter is kept in software, no hardware support. */
static HRESULT QueryHardwareSupport(object *self, uint32_t *mask)
{
    *mask = 0;
    return S_OK;
}

static void *meter_vtbl[] = { QueryInterface, AddRef, Release, GetPeakValue, NotImplemented, NotImplemented, QueryHardwareSupport };

/* IPropertyStore: GetCount, GetAt, GetValue, SetValue, Commit. */
static HRESULT GetCount(object *self, uint32_t *count)
{
    *count = self->iid == &IID_IPropertyStore ? sizeof keys / sizeof keys[0] : (uint32_t)self->count;
    return S_OK;
}

static HRESULT GetAt(object *self, uint32_t index, PROPERTYKEY *key)
{
    if (index >= sizeof keys / sizeof keys[0])
        return E_INVALIDARG;
    *key = keys[index];
    return S_OK;
}

static HRESULT GetValue(object *self, const PROPERTYKEY *key, PROPVARIANT *value)
{
    char text[1024];
    record *endpoints;
    int count;
    record *found = endpoint(self->ids[0], &endpoints, &count);
    memset(value, 0, sizeof *value);
    value->vt = VT_EMPTY;
    if (found && memcmp(key, &keys[0], sizeof(PROPERTYKEY)) == 0)
    {
        value->vt = VT_LPWSTR;
        value->pointer = utf8_to_utf16(found->field[2]);
    }
    else if (found && memcmp(key, &keys[1], sizeof(PROPERTYKEY)) == 0)
    {
        snprintf(text, sizeof text, "%s (%s)", strcmp(found->field[1], "1") == 0 ? "Microphone" : "Speakers", found->field[2]);
        value->vt = VT_LPWSTR;
        value->pointer = utf8_to_utf16(text);
    }
    state_free(endpoints, count);
    return found ? S_OK : E_NOTFOUND;
}

static void *store_vtbl[] = { QueryInterface, AddRef, Release, GetCount, GetAt, GetValue, NotImplemented, NotImplemented };

/* IMMDevice: Activate, OpenPropertyStore, GetId, GetState. */
static HRESULT Activate(object *self, const GUID *iid, uint32_t context, void *parameters, void **out)
{
    if (memcmp(iid, &IID_IAudioMeterInformation, sizeof(GUID)) != 0)
        return E_NOINTERFACE;
    object *meter = create(meter_vtbl, &IID_IAudioMeterInformation, 1);
    meter->ids[0] = strdup(self->ids[0]);
    *out = meter;
    return S_OK;
}

static HRESULT OpenPropertyStore(object *self, uint32_t access, object **out)
{
    *out = create(store_vtbl, &IID_IPropertyStore, 1);
    (*out)->ids[0] = strdup(self->ids[0]);
    return S_OK;
}

static HRESULT GetId(object *self, uint16_t **id)
{
    *id = utf8_to_utf16(self->ids[0]);
    return S_OK;
}

static HRESULT GetState(object *self, uint32_t *state)
{
    record *endpoints;
    int count;
    record *found = endpoint(self->ids[0], &endpoints, &count);
    *state = found ? (uint32_t)strtoul(found->field[3], NULL, 10) : 0;
    state_free(endpoints, count);
    return found ? S_OK : E_NOTFOUND;
}

static void *device_vtbl[] = { QueryInterface, AddRef, Release, Activate, OpenPropertyStore, GetId, GetState };

/* IMMDeviceCollection: GetCount, Item. */
static HRESULT Item(object *self, uint32_t index, object **device)
{
    if (index >= (uint32_t)self->count)
        return E_INVALIDARG;
    *device = create(device_vtbl, &IID_IMMDevice, 1);
    (*device)->ids[0] = strdup(self->ids[index]);
    return S_OK;
}

static void *collection_vtbl[] = { QueryInterface, AddRef, Release, GetCount, Item };

/* IMMDeviceEnumerator: EnumAudioEndpoints, GetDefaultAudioEndpoint, GetDevice, Register/UnregisterEndpointNotificationCallback. */
static HRESULT EnumAudioEndpoints(object *self, uint32_t flow, uint32_t stateMask, object **devices)
{
    record *endpoints;
    int count = state_read("endpoints", &endpoints);
    *devices = create(collection_vtbl, &IID_IMMDeviceCollection, count > 0 ? count : 0);
    (*devices)->count = 0;
    for (int i = 0; i < count; i++)
        if ((flow == 2 || strtoul(endpoints[i].field[1], NULL, 10) == flow) && (strtoul(endpoints[i].field[3], NULL, 10) & stateMask))
            (*devices)->ids[(*devices)->count++] = strdup(endpoints[i].field[0]);
    state_free(endpoints, count);
    return S_OK;
}

static void *enumerator_vtbl[] = { QueryInterface, AddRef, Release, EnumAudioEndpoints, NotImplemented, NotImplemented, NotImplemented, NotImplemented };

/* IPolicyConfig: eleven slots before SetEndpointVisibility. */
static HRESULT SetEndpointVisibility(object *self, const uint16_t *endpointId, int visible)
{
    record *endpoints;
    int count;
    char *id = utf16_to_utf8(endpointId);
    record *found = endpoint(id, &endpoints, &count);
    HRESULT result = E_NOTFOUND;
    if (found)
    {
        found->field[3] = visible ? "1" : "2";
        result = state_write("endpoints", endpoints, count) == 0 ? S_OK : E_INVALIDARG;
    }
    state_free(endpoints, count);
    free(id);
    return result;
}

static void *policy_vtbl[] = { QueryInterface, AddRef, Release, NotImplemented, NotImplemented, NotImplemented, NotImplemented,
                               NotImplemented, NotImplemented, NotImplemented, NotImplemented, NotImplemented, NotImplemented,
                               NotImplemented, SetEndpointVisibility };

HRESULT CoInitialize(void *reserved)
{
    return S_OK;
}

void CoUninitialize(void)
{
}

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **out)
{
    object *created;
    *out = NULL;
    if (memcmp(clsid, &CLSID_MMDeviceEnumerator, sizeof(GUID)) == 0)
        created = create(enumerator_vtbl, &IID_IMMDeviceEnumerator, 0);
    else if (memcmp(clsid, &CLSID_PolicyConfig, sizeof(GUID)) == 0)
        created = create(policy_vtbl, &IID_IPolicyConfig, 0);
    else
        return REGDB_E_CLASSNOTREG;
    HRESULT result = QueryInterface(created, iid, out);
    Release(created);
    return result;
}
