namespace FrameworkClasses.Common
{
  using System.Collections.Generic;
  using System.IO;
  using System.Xml.Serialization;
  
  /* SAMPLE XML formatu:
    <?xml version="1.0"?>
    <ModuleConfig>
      <Sections>
        <Section Ident="Register" Label="Register" EnumInvoke="Register-None" Permission="MasterExp">
          <Groups>
            <Group Ident="mRegistr" Label="Registrace pacienta / Přepis" EnumInvoke="RegisterDiagnosis-None">
              <Blocks>
                <Block Ident="RegistrDialogs">
                  <Tasks>
                    <TaskStop Ident="NL-Validate Directory" />
                    <TaskConfig Ident="RegisterDiagnosis-None" Permission="MasterExp">
                      <ModuleItems>
                        <ModuleItem TaskGroup="registers" TaskName="RegisterDiagnosis-None" TaskParam="CommandDataDirectory">
                          <TaskParam Item="Type" Value="1200" />
                          <TaskParam Item="Clock" Value="2000" />
                          <TaskParam Item="Directory" Value="A/Release/TestFiles/In/StoreDirectory" />
                          <TaskParam Item="FileMask" Value="*.txt" />
                          <TaskParam Item="DataFormat" Value="1201 1101 3101 1102 1201" />
                          <TaskParam Item="DialogSet" Value="1201;RegistrDialogs" />
                          <TaskParam Item="RowData" Value="888;888" />
                        </ModuleItem>
                      </ModuleItems>
                    </TaskConfig>
                  </Tasks>
                </Block>
              </Blocks>
            </Group>
          </Groups>
        </Section>
      </Sections>
    </ModuleConfig>
  */

  [XmlRoot("ModuleConfig")]
  public class FrmModuleTasksConfig
  {
    /// <summary>
    /// Root of the ModuleConfig XML sketched above. The list stays null when the Sections element
    /// is absent, and GetFrmTaskConfig iterates it without a null check.
    /// </summary>
    private List<FrmSection> _sections;

    /// <summary>
    /// Each Section element becomes one FrmSection, in document order; GetFrmTaskConfig returns the
    /// first match in that order.
    /// </summary>
    [XmlArrayItem("Section", typeof(FrmSection))]
    [XmlArray("Sections")]
    public List<FrmSection> sections
    {
      get { return _sections; }
      set { _sections = value; }
    }
  }
}
