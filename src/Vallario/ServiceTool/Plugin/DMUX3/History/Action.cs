/*
 * History action kinds, implicitly 0 for software download and 1 for information read.
 */
using System;

namespace Vallario.ServiceTool.Plugin.DMUX3.History
{
    public enum Action
    {
        SoftwareDownload,
        InformationRead
    }
}
