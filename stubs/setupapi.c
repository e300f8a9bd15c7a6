/*
 * Stand-in for Windows' setupapi.dll (libsetupapi.so): the device manager calls that Devcon makes,
 * over the devices file of STUBS_STATE (instance id | hardware ids | compatible ids | status |
 * published inf). A device information set is a snapshot of that file; a DIF_PROPERTYCHANGE call
 * writes the device's new status back, and a DIF_REMOVE call deletes its line. Errors are Windows
 * error codes in errno, which Mono hands to Marshal.GetLastWin32Error.
 */
#include "state.h"

#include <errno.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_DATA 13
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_INVALID_USER_BUFFER 1784
#define CR_SUCCESS 0
#define CR_NO_SUCH_DEVNODE 0x0D
#define CR_BUFFER_SMALL 0x1A
#define DIGCF_PRESENT 0x2
#define DIF_REMOVE 0x05
#define DIF_PROPERTYCHANGE 0x12
#define DI_REMOVEDEVICE_GLOBAL 1
#define DICS_ENABLE 1
#define DICS_DISABLE 2
#define DICS_PROPCHANGE 3
#define DI_NEEDREBOOT 0x100
#define REG_MULTI_SZ 7
#define SPDRP_HARDWAREID 1
#define SPDRP_COMPATIBLEIDS 2

typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;
typedef struct { uint32_t cbSize; GUID ClassGuid; uint32_t DevInst; void *Reserved; } SP_DEVINFO_DATA;
typedef struct { uint32_t cbSize; GUID ClassGuid; void *RemoteMachineHandle; uint16_t RemoteMachineName[263]; } SP_DEVINFO_LIST_DETAIL_DATA;
typedef struct { uint32_t cbSize; uint32_t InstallFunction; } SP_CLASSINSTALL_HEADER;
typedef struct { SP_CLASSINSTALL_HEADER ClassInstallHeader; uint32_t StateChange, Scope, HwProfile; } SP_PROPCHANGE_PARAMS;
typedef struct { SP_CLASSINSTALL_HEADER ClassInstallHeader; uint32_t Scope, HwProfile; } SP_REMOVEDEVICE_PARAMS;
typedef struct
{
    uint32_t cbSize, Flags, FlagsEx;
    void *hwndParent, *InstallMsgHandler, *InstallMsgHandlerContext, *FileQueue;
    uintptr_t ClassInstallReserved;
    uint32_t Reserved;
    uint16_t DriverPath[260];
} SP_DEVINSTALL_PARAMS;

/* One device of a set: its line in the devices file, its snapshot, and its pending state change
 * or removal. */
typedef struct
{
    int line;
    record device;
    uint32_t stateChange;
    int remove;
} member;

typedef struct
{
    int count;
    member *members;
    record *devices;
    int deviceCount;
} device_set;

static int fail(int error)
{
    errno = error;
    return 0;
}

/* The member that DeviceInfoData names, or NULL with errno set. */
static member *find(void *set, SP_DEVINFO_DATA *data)
{
    device_set *devices = set;
    if (!devices || set == (void *)-1)
        return fail(ERROR_INVALID_HANDLE), NULL;
    if (!data || data->cbSize != sizeof(SP_DEVINFO_DATA))
        return fail(ERROR_INVALID_USER_BUFFER), NULL;
    for (int i = 0; i < devices->count; i++)
        if (devices->members[i].line + 1 == (int)data->DevInst)
            return &devices->members[i];
    return fail(ERROR_INVALID_PARAMETER), NULL;
}

void *SetupDiGetClassDevsEx(const GUID *classGuid, const uint16_t *enumerator, void *hwndParent, uint32_t flags,
                            void *deviceInfoSet, const uint16_t *machineName, void *reserved)
{
    device_set *set = calloc(1, sizeof(device_set));
    set->deviceCount = state_read("devices", &set->devices);
    if (set->deviceCount < 0)
    {
        free(set);
        errno = ERROR_INVALID_DATA;
        return (void *)-1;
    }
    set->members = calloc(set->deviceCount ? set->deviceCount : 1, sizeof(member));
    for (int i = 0; i < set->deviceCount; i++)
        if (!(flags & DIGCF_PRESENT) || strcmp(set->devices[i].field[3], "Disconnected") != 0)
            set->members[set->count++] = (member){ i, set->devices[i], 0, 0 };
    return set;
}

int SetupDiGetDeviceInfoListDetail(void *set, SP_DEVINFO_LIST_DETAIL_DATA *detail)
{
    if (!set || set == (void *)-1)
        return fail(ERROR_INVALID_HANDLE);
    if (!detail || detail->cbSize != sizeof(SP_DEVINFO_LIST_DETAIL_DATA))
        return fail(ERROR_INVALID_USER_BUFFER);
    memset(&detail->ClassGuid, 0, sizeof detail->ClassGuid);
    detail->RemoteMachineHandle = NULL;
    detail->RemoteMachineName[0] = 0;
    return 1;
}

int SetupDiEnumDeviceInfo(void *set, uint32_t index, SP_DEVINFO_DATA *data)
{
    device_set *devices = set;
    if (!devices || set == (void *)-1)
        return fail(ERROR_INVALID_HANDLE);
    if (!data || data->cbSize != sizeof(SP_DEVINFO_DATA))
        return fail(ERROR_INVALID_USER_BUFFER);
    if (index >= (uint32_t)devices->count)
        return fail(ERROR_NO_MORE_ITEMS);
    memset(&data->ClassGuid, 0, sizeof data->ClassGuid);
    data->DevInst = devices->members[index].line + 1;
    data->Reserved = NULL;
    return 1;
}

int CM_Get_Device_ID_Ex(uint32_t devInst, uint16_t *buffer, uint32_t bufferLen, uint32_t flags, void *machine)
{
    record *devices;
    int count = state_read("devices", &devices);
    int result = CR_NO_SUCH_DEVNODE;
    if (devInst >= 1 && (int)devInst <= count)
    {
        uint16_t *id = utf8_to_utf16(devices[devInst - 1].field[0]);
        uint32_t length = 0;
        while (id[length])
            length++;
        result = CR_BUFFER_SMALL;
        if (length < bufferLen)
        {
            memcpy(buffer, id, (length + 1) * sizeof(uint16_t));
            result = CR_SUCCESS;
        }
        free(id);
    }
    state_free(devices, count);
    return result;
}

int SetupDiGetDeviceRegistryProperty(void *set, SP_DEVINFO_DATA *data, uint32_t property, uint32_t *regDataType,
                                     uint16_t *buffer, uint32_t bufferSize, uint32_t *requiredSize)
{
    member *device = find(set, data);
    if (!device)
        return 0;
    if (property != SPDRP_HARDWAREID && property != SPDRP_COMPATIBLEIDS)
        return fail(ERROR_INVALID_PARAMETER);
    const char *ids = device->device.field[property == SPDRP_HARDWAREID ? 1 : 2];
    if (ids[0] == '\0')
        return fail(ERROR_INVALID_DATA);

    /* REG_MULTI_SZ: each id and its terminator, then one more terminator. */
    uint16_t *wide = utf8_to_utf16(ids);
    uint32_t chars = 0;
    while (wide[chars])
        chars++;
    uint32_t bytes = (chars + 2) * sizeof(uint16_t);
    if (regDataType)
        *regDataType = REG_MULTI_SZ;
    if (requiredSize)
        *requiredSize = bytes;
    int ok = buffer && bufferSize >= bytes;
    if (ok)
    {
        for (uint32_t i = 0; i < chars; i++)
            buffer[i] = wide[i] == ';' ? 0 : wide[i];
        buffer[chars] = 0;
        buffer[chars + 1] = 0;
    }
    free(wide);
    return ok ? 1 : fail(ERROR_INSUFFICIENT_BUFFER);
}

int SetupDiDestroyDeviceInfoList(void *set)
{
    device_set *devices = set;
    if (!devices || set == (void *)-1)
        return fail(ERROR_INVALID_HANDLE);
    state_free(devices->devices, devices->deviceCount);
    free(devices->members);
    free(devices);
    return 1;
}

int SetupDiSetClassInstallParams(void *set, SP_DEVINFO_DATA *data, SP_CLASSINSTALL_HEADER *params, uint32_t size)
{
    member *device = find(set, data);
    if (!device)
        return 0;
    device->stateChange = 0;
    device->remove = 0;
    if (!params)
        return 1;
    if (params->cbSize == sizeof(SP_CLASSINSTALL_HEADER) && params->InstallFunction == DIF_REMOVE &&
        size >= sizeof(SP_REMOVEDEVICE_PARAMS) && ((SP_REMOVEDEVICE_PARAMS *)params)->Scope == DI_REMOVEDEVICE_GLOBAL)
        return device->remove = 1;
    if (params->cbSize != sizeof(SP_CLASSINSTALL_HEADER) || params->InstallFunction != DIF_PROPERTYCHANGE ||
        size < sizeof(SP_PROPCHANGE_PARAMS))
        return fail(ERROR_INVALID_PARAMETER);
    device->stateChange = ((SP_PROPCHANGE_PARAMS *)params)->StateChange;
    return 1;
}

int SetupDiCallClassInstaller(uint32_t installFunction, void *set, SP_DEVINFO_DATA *data)
{
    member *device = find(set, data);
    if (!device)
        return 0;
    if (installFunction != (device->remove ? DIF_REMOVE : DIF_PROPERTYCHANGE))
        return fail(ERROR_INVALID_PARAMETER);

    record *devices;
    int count = state_read("devices", &devices);
    /* Found by instance id, as an earlier removal moves the lines after it. */
    int line = 0;
    while (line < count && strcmp(devices[line].field[0], device->device.field[0]) != 0)
        line++;
    if (line >= count)
    {
        state_free(devices, count);
        return fail(ERROR_INVALID_DATA);
    }
    char **status = &devices[line].field[3];
    char *removed = devices[line].line;
    int ok = 1;
    if (device->remove)
    {
        memmove(&devices[line], &devices[line + 1], (count - line - 1) * sizeof(record));
        count--;
    }
    else if (device->stateChange == DICS_ENABLE)
        *status = "Started";
    else if (device->stateChange == DICS_DISABLE)
        *status = "Disabled";
    else if (device->stateChange == DICS_PROPCHANGE)
        *status = strcmp(*status, "Disabled") == 0 ? "Disabled" : "Started";
    else
        ok = 0;
    if (ok && state_write("devices", devices, count) != 0)
        ok = 0;
    if (device->remove)
        free(removed);
    state_free(devices, count);
    return ok ? 1 : fail(ERROR_INVALID_PARAMETER);
}

int SetupDiGetDeviceInstallParams(void *set, SP_DEVINFO_DATA *data, SP_DEVINSTALL_PARAMS *params)
{
    if (!find(set, data))
        return 0;
    if (!params || params->cbSize != sizeof(SP_DEVINSTALL_PARAMS))
        return fail(ERROR_INVALID_USER_BUFFER);
    params->Flags = state_reboot() ? DI_NEEDREBOOT : 0;
    return 1;
}

int SetupSetNonInteractiveMode(int nonInteractive)
{
    static int mode = 0;
    int previous = mode;
    mode = nonInteractive;
    return previous;
}
