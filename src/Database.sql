-- The tables that the stored procedures of CsetwebContextProcedures use, and the procedures.
-- An empty answer is an ANSWER row with a NULL Answer_Text.
CREATE TABLE ANSWER (Assessment_Id int NOT NULL, Question_Or_Requirement_Id int NOT NULL, Question_Type nvarchar(50) NOT NULL, Component_Id int NULL, Answer_Text nvarchar(50) NULL);
CREATE TABLE ANSWER_HOLDING (Assessment_Id int NOT NULL, Question_Id int NOT NULL, Question_Type nvarchar(50) NOT NULL, Answer_Text nvarchar(50) NULL);
CREATE TABLE ASSESSMENTS (Assessment_Id int NOT NULL, Name nvarchar(100) NULL, Model nvarchar(200) NULL);
CREATE TABLE AVAILABLE_STANDARDS (Assessment_Id int NOT NULL, Set_Name nvarchar(50) NOT NULL);
CREATE TABLE NEW_QUESTION_SETS (Question_Id int NOT NULL, Set_Name nvarchar(50) NOT NULL);
CREATE TABLE ASSESSMENT_DIAGRAM_COMPONENTS (Assessment_Id int NOT NULL, Component_Id int NOT NULL, Component_Symbol_Id int NOT NULL);
CREATE TABLE COMPONENT_QUESTIONS (Question_Id int NOT NULL, Component_Symbol_Id int NOT NULL);
CREATE TABLE MATURITY_GROUPINGS (Grouping_Id int NOT NULL, Title nvarchar(250) NULL);
CREATE TABLE MATURITY_QUESTIONS (Mat_Question_Id int NOT NULL, Maturity_Model_Id int NOT NULL, Grouping_Id int NOT NULL);
CREATE TABLE RECOMMENDATIONS (Recommendation nvarchar(1000) NOT NULL, Sector_Value int NULL, Industry_Id int NULL, Organization nvarchar(100) NULL, Asset_Value nvarchar(100) NULL);
GO
CREATE PROCEDURE [dbo].[FillEmptyMaturityQuestionsForModel] @Assessment_Id int, @Model_Id int
AS
INSERT INTO ANSWER (Assessment_Id, Question_Or_Requirement_Id, Question_Type)
SELECT @Assessment_Id, q.Mat_Question_Id, 'Maturity' FROM MATURITY_QUESTIONS q
WHERE q.Maturity_Model_Id = @Model_Id AND NOT EXISTS (SELECT 1 FROM ANSWER a
    WHERE a.Assessment_Id = @Assessment_Id AND a.Question_Type = 'Maturity' AND a.Question_Or_Requirement_Id = q.Mat_Question_Id);
GO
CREATE PROCEDURE [dbo].[FillEmptyQuestionsForAnalysis] @Assessment_Id int
AS
INSERT INTO ANSWER (Assessment_Id, Question_Or_Requirement_Id, Question_Type)
SELECT DISTINCT @Assessment_Id, q.Question_Id, 'Question' FROM NEW_QUESTION_SETS q
JOIN AVAILABLE_STANDARDS s ON s.Set_Name = q.Set_Name AND s.Assessment_Id = @Assessment_Id
WHERE NOT EXISTS (SELECT 1 FROM ANSWER a
    WHERE a.Assessment_Id = @Assessment_Id AND a.Question_Type = 'Question' AND a.Question_Or_Requirement_Id = q.Question_Id);
GO
CREATE PROCEDURE [dbo].[FillNetworkDiagramQuestions] @assessment_id int
AS
INSERT INTO ANSWER (Assessment_Id, Question_Or_Requirement_Id, Question_Type, Component_Id)
SELECT @assessment_id, q.Question_Id, 'Component', c.Component_Id FROM ASSESSMENT_DIAGRAM_COMPONENTS c
JOIN COMPONENT_QUESTIONS q ON q.Component_Symbol_Id = c.Component_Symbol_Id
WHERE c.Assessment_Id = @assessment_id AND NOT EXISTS (SELECT 1 FROM ANSWER a
    WHERE a.Assessment_Id = @assessment_id AND a.Question_Type = 'Component' AND a.Question_Or_Requirement_Id = q.Question_Id AND a.Component_Id = c.Component_Id);
GO
CREATE PROCEDURE [dbo].[final_data_moves]
AS
INSERT INTO ANSWER (Assessment_Id, Question_Or_Requirement_Id, Question_Type, Answer_Text)
SELECT Assessment_Id, Question_Id, Question_Type, Answer_Text FROM ANSWER_HOLDING;
SELECT Assessment_Id, Question_Id, Answer_Text FROM ANSWER_HOLDING;
DELETE FROM ANSWER_HOLDING;
GO
CREATE PROCEDURE [dbo].[Get_Assess_Detail_Filter_Data] @model nvarchar(200)
AS
SELECT Assessment_Id, Name, Model FROM ASSESSMENTS WHERE Model = @model;
GO
CREATE PROCEDURE [dbo].[Get_Cie_Merge_Conflicts] @id1 int, @id2 int, @id3 int, @id4 int, @id5 int, @id6 int, @id7 int, @id8 int, @id9 int, @id10 int
AS
SELECT Question_Or_Requirement_Id AS Question_Id,
    MAX(CASE WHEN Assessment_Id = @id1 THEN Answer_Text END) AS Answer_Text1, MAX(CASE WHEN Assessment_Id = @id2 THEN Answer_Text END) AS Answer_Text2,
    MAX(CASE WHEN Assessment_Id = @id3 THEN Answer_Text END) AS Answer_Text3, MAX(CASE WHEN Assessment_Id = @id4 THEN Answer_Text END) AS Answer_Text4,
    MAX(CASE WHEN Assessment_Id = @id5 THEN Answer_Text END) AS Answer_Text5, MAX(CASE WHEN Assessment_Id = @id6 THEN Answer_Text END) AS Answer_Text6,
    MAX(CASE WHEN Assessment_Id = @id7 THEN Answer_Text END) AS Answer_Text7, MAX(CASE WHEN Assessment_Id = @id8 THEN Answer_Text END) AS Answer_Text8,
    MAX(CASE WHEN Assessment_Id = @id9 THEN Answer_Text END) AS Answer_Text9, MAX(CASE WHEN Assessment_Id = @id10 THEN Answer_Text END) AS Answer_Text10
FROM ANSWER WHERE Question_Type = 'CIE' AND Assessment_Id IN (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10)
GROUP BY Question_Or_Requirement_Id HAVING COUNT(DISTINCT Answer_Text) > 1;
GO
CREATE PROCEDURE [dbo].[Get_Merge_Conflicts] @id1 int, @id2 int, @id3 int, @id4 int, @id5 int, @id6 int, @id7 int, @id8 int, @id9 int, @id10 int
AS
SELECT Question_Or_Requirement_Id AS Question_Id,
    MAX(CASE WHEN Assessment_Id = @id1 THEN Answer_Text END) AS Answer_Text1, MAX(CASE WHEN Assessment_Id = @id2 THEN Answer_Text END) AS Answer_Text2,
    MAX(CASE WHEN Assessment_Id = @id3 THEN Answer_Text END) AS Answer_Text3, MAX(CASE WHEN Assessment_Id = @id4 THEN Answer_Text END) AS Answer_Text4,
    MAX(CASE WHEN Assessment_Id = @id5 THEN Answer_Text END) AS Answer_Text5, MAX(CASE WHEN Assessment_Id = @id6 THEN Answer_Text END) AS Answer_Text6,
    MAX(CASE WHEN Assessment_Id = @id7 THEN Answer_Text END) AS Answer_Text7, MAX(CASE WHEN Assessment_Id = @id8 THEN Answer_Text END) AS Answer_Text8,
    MAX(CASE WHEN Assessment_Id = @id9 THEN Answer_Text END) AS Answer_Text9, MAX(CASE WHEN Assessment_Id = @id10 THEN Answer_Text END) AS Answer_Text10
FROM ANSWER WHERE Question_Type <> 'CIE' AND Assessment_Id IN (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10)
GROUP BY Question_Type, Question_Or_Requirement_Id HAVING COUNT(DISTINCT Answer_Text) > 1;
GO
CREATE PROCEDURE [dbo].[Get_Recommendations] @value int, @industry int, @organization nvarchar(100), @assetvalue nvarchar(100)
AS
SELECT DISTINCT Recommendation FROM RECOMMENDATIONS
WHERE (@value IS NULL OR Sector_Value = @value) AND (@industry IS NULL OR Industry_Id = @industry)
    AND (@organization IS NULL OR Organization = @organization) AND (@assetvalue IS NULL OR Asset_Value = @assetvalue);
GO
CREATE PROCEDURE [dbo].[GetAnswerCountsForGroupings] @assessmentId int
AS
SELECT g.Grouping_Id, g.Title, a.Answer_Text, COUNT(*) AS Answer_Count
FROM ANSWER a JOIN MATURITY_QUESTIONS q ON q.Mat_Question_Id = a.Question_Or_Requirement_Id
JOIN MATURITY_GROUPINGS g ON g.Grouping_Id = q.Grouping_Id
WHERE a.Assessment_Id = @assessmentId AND a.Question_Type = 'Maturity'
GROUP BY g.Grouping_Id, g.Title, a.Answer_Text;
GO
CREATE PROCEDURE [dbo].[GetAnswerDistribGroupings] @assessmentId int, @modelId int
AS
SELECT g.Grouping_Id, g.Title, a.Answer_Text, COUNT(*) AS Answer_Count,
    CAST(COUNT(*) AS float) * 100 / SUM(COUNT(*)) OVER (PARTITION BY g.Grouping_Id) AS [Percent]
FROM ANSWER a JOIN MATURITY_QUESTIONS q ON q.Mat_Question_Id = a.Question_Or_Requirement_Id
JOIN MATURITY_GROUPINGS g ON g.Grouping_Id = q.Grouping_Id
WHERE a.Assessment_Id = @assessmentId AND a.Question_Type = 'Maturity' AND (@modelId IS NULL OR q.Maturity_Model_Id = @modelId)
GROUP BY g.Grouping_Id, g.Title, a.Answer_Text;
GO
CREATE PROCEDURE [dbo].[GetAnswerDistribMaturity] @assessment_id int
AS
SELECT Answer_Text, COUNT(*) AS Answer_Count, CAST(COUNT(*) AS float) * 100 / SUM(COUNT(*)) OVER () AS [Percent]
FROM ANSWER WHERE Assessment_Id = @assessment_id AND Question_Type = 'Maturity'
GROUP BY Answer_Text;
