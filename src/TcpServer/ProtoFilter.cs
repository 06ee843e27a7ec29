/*
 * Filter contract: raw bytes go in through input, and swap_msgs returns a list of strings.
 */
using System.Collections.Generic;

namespace TcpServer
{
    public interface ProtoFilter
    {
        void input(byte[] data);

        List<string> swap_msgs();
    }
}
