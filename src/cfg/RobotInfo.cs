/*
 * Holds a robotType and robotLevel pair, read as two ints inside LevelCfg records.
 */
using Share;
namespace cfg
{
public class RobotInfo
{    
    public int robotType;                
    public int robotLevel;               
    public RobotInfo(Octets oc )
	{
        robotType = oc.pop_int();
        robotLevel = oc.pop_int();        
	}
}

}
